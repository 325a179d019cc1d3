/// <summary>
/// Three message kinds, CS, SC and DSC, which IProtoObject reports.
/// </summary>
public enum ProtoType
{
    CS,
    SC,
    DSC
}
