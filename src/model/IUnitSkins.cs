/*
 * Wraps a repeated list of IUnitSkin records under tag 1, so protobuf-net can decode a whole set
 * at once into the read-only list.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace obneto.game.model {
    [Serializable, ProtoContract(Name = @"IUnitSkins")]
    public class IUnitSkins : IExtensible {

        private readonly List<IUnitSkin> _list = new List<IUnitSkin>();

        [ProtoMember(1, Name = @"list", DataFormat = DataFormat.Default)]
        public List<IUnitSkin> list {
            get { return _list; }
        }

        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
