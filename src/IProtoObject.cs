/*
 * Describes a message by its id, ProtoType kind, type name and runtime Type.
 */
using System;

public interface IProtoObject
{
    uint p_msgId { get; }
    ProtoType p_protoType { get; }
    string p_typeName { get; }
    Type p_type { get; }
}
