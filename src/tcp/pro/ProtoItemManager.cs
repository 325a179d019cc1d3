/*
 * Loads every config container once, then serves items by string id or int shortId, and whole
 * lists by container name. LoadAll reflects over the assembly that holds IShop and takes
 * obneto.game.model types with a generic list property. For each, it deserializes the matching
 * Resources TextAsset with System.Text.Json and indexes the items by item type. Lookups made
 * before loading, or with unknown keys, give null or false.
 */
namespace obneto.game.tcp.pro
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Text.Json;
    using System.Text.Json.Serialization;
    using obneto.game.model;
    using UnityEngine;

    // 配置表: res/config/<容器名>.json, 每个 I<X>s 容器一个文件, 条目按 id 和 shortId 索引
    public static class ProtoItemManager
    {
        private static readonly Dictionary<Type, Dictionary<string, object>> _byId = new Dictionary<Type, Dictionary<string, object>>();
        private static readonly Dictionary<Type, Dictionary<int, object>> _byShortId = new Dictionary<Type, Dictionary<int, object>>();
        private static readonly Dictionary<string, object> _groups = new Dictionary<string, object>();
        /// <summary>
        /// Set before any file is read, so later calls return at once.
        /// </summary>
        private static bool _loaded;

        public static IEnumerator InitLocal()
        {
            LoadAll();
            yield break;
        }

        public static void LoadAll()
        {
            if (_loaded)
            {
                return;
            }
            _loaded = true;
            // Populate fills collections the container already creates instead of replacing them.
            // Names match case-insensitively, and comments and trailing commas are tolerated.
            var options = new JsonSerializerOptions
            {
                PropertyNameCaseInsensitive = true,
                PreferredObjectCreationHandling = JsonObjectCreationHandling.Populate,
                ReadCommentHandling = JsonCommentHandling.Skip,
                AllowTrailingCommas = true
            };
            foreach (Type type in typeof(IShop).Assembly.GetTypes())
            {
                PropertyInfo listProp = type.Namespace == "obneto.game.model" ? type.GetProperty("list") : null;
                if (listProp == null || !listProp.PropertyType.IsGenericType)
                {
                    continue;
                }
                // A container with no matching TextAsset under a Resources config folder is
                // skipped without any message.
                TextAsset json = Resources.Load<TextAsset>("config/" + type.Name);
                if (json == null)
                {
                    continue;
                }
                object container = JsonSerializer.Deserialize(json.text, type, options);
                IList list = (IList) listProp.GetValue(container);
                Type itemType = listProp.PropertyType.GetGenericArguments()[0];
                // Items must expose id as a string and shortId as an int, because the casts below
                // unbox and cast to exactly those types.
                PropertyInfo idProp = itemType.GetProperty("id");
                PropertyInfo shortIdProp = itemType.GetProperty("shortId");
                var byId = new Dictionary<string, object>();
                var byShortId = new Dictionary<int, object>();
                foreach (object item in list)
                {
                    string id = (string) idProp.GetValue(item);
                    // Items without an id appear only in the shortId index. With duplicate keys,
                    // the later item wins.
                    if (id != null)
                    {
                        byId[id] = item;
                    }
                    byShortId[(int) shortIdProp.GetValue(item)] = item;
                }
                // The indexes are keyed by item type, so if two containers share an item type,
                // only the later one's lookups remain.
                _byId[itemType] = byId;
                _byShortId[itemType] = byShortId;
                _groups[type.Name] = list;
            }
        }

        public static T getIItem<T>(string id) where T : class
        {
            Dictionary<string, object> items;
            object item;
            if (id != null && _byId.TryGetValue(typeof(T), out items) && items.TryGetValue(id, out item))
            {
                // T must be the item type itself, because lookup is by typeof(T); a base class or
                // interface finds nothing.
                return (T) item;
            }
            return null;
        }

        public static T getIItem<T>(int shortId) where T : class
        {
            T item;
            TryGetIItem(shortId, out item);
            return item;
        }

        public static bool TryGetIItem<T>(int shortId, out T item) where T : class
        {
            Dictionary<int, object> items;
            object found;
            if (_byShortId.TryGetValue(typeof(T), out items) && items.TryGetValue(shortId, out found))
            {
                item = (T) found;
                return true;
            }
            item = null;
            return false;
        }

        public static TGroup getGroup<TGroup>(string name) where TGroup : class
        {
            object list;
            // Returns the stored list object itself. TGroup must be that list's type, or the cast
            // throws.
            return _groups.TryGetValue(name, out list) ? (TGroup) list : null;
        }
    }
}
