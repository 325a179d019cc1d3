// Stand-in for CodeStage Anti-Cheat Toolkit's ObscuredInt: an int kept XOR-ed with a key in memory.
public struct ObscuredInt
{
    private const int CryptoKey = 0x5A3C96E1;
    private int _key;
    private int _hidden;

    private ObscuredInt(int value)
    {
        _key = CryptoKey;
        _hidden = value ^ CryptoKey;
    }

    public static implicit operator ObscuredInt(int value) => new ObscuredInt(value);
    public static implicit operator int(ObscuredInt value) => value._hidden ^ value._key;
    public static ObscuredInt operator ++(ObscuredInt v) => new ObscuredInt((int)v + 1);
    public static ObscuredInt operator --(ObscuredInt v) => new ObscuredInt((int)v - 1);

    public override string ToString() => ((int)this).ToString();
}
