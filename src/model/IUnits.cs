/*
 * Wraps a repeated list of IUnit records under tag 1, so protobuf-net can decode a whole set at
 * once into the read-only list.
 */
using System;
using System.Collections.Generic;
using ProtoBuf;

namespace obneto.game.model {
    [Serializable, ProtoContract(Name = @"IUnits")]
    public class IUnits : IExtensible {
        private readonly List<IUnit> _list = new List<IUnit>();
        
        [ProtoMember(1, Name = @"list", DataFormat = DataFormat.Default)]
        public List<IUnit> list {
            get { return _list; }
        }
        
        private IExtension extensionObject;

        IExtension IExtensible.GetExtensionObject(bool createIfMissing) {
            return Extensible.GetExtensionObject(ref extensionObject, createIfMissing);
        }
    }
}
