/*
 * Keeps a list of entities that can be queried by entity type and key value. The list can be
 * written to or read from files under Application.persistentDataPath/Entities. Saves and loads use
 * the same name transform and folder, so a list saved under a name is found by the matching load
 * with that name. The binary pair uses BinaryFormatter with a .mock.bytes suffix, and the XML pair
 * uses XmlSerializer with .xml.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Xml.Serialization;

using UnityEngine;

namespace ELVABEX.MVCS.Model
{
    [Serializable()]
    public class Entities : List<Entity>
    {
        public Entities()
        {
        }

        public bool ContainsType(string type)
        {
            foreach (var item in this)
            {
                if (item.Type == type)
                    return true;
            }

            return false;
        }

        public bool ContainsTypeWithKeyValue(string type, string key, string value)
        {
            foreach (var item in this)
            {
                // The key is read only for items whose type matches, because && stops at the first
                // false test. Values are compared as text through Convert.ToString.
                if (item.Type == type && Convert.ToString(item[key]) == value)
                    return true;
            }

            return false;
        }

        public bool ContainsTypeWithKeyValue(string type, string key, int value)
        {
            foreach (var item in this)
            {
                if (item.Type == type && Convert.ToInt32(item[key]) == value)
                    return true;
            }

            return false;
        }

        public bool ContainsTypeWithKeyValue(string type, string key, bool value)
        {
            foreach (var item in this)
            {
                if (item.Type == type)
                {
                    // The stored value's text must be exactly "1" or "0". A value whose text is
                    // "True" matches neither flag.
                    if (item[key].ToString() == "1" && value || item[key].ToString() == "0" && !value)
                        return true;
                }
            }
            return false;
        }

        public void SaveToFile(string filename)
        {
            // Slashes become '!' so an entity id works as a flat file name. For example,
            // "player/3/17" maps to Entities/player!3!17.mock.bytes.
            filename = filename.Replace('/', '!');

            var entitiesFolder = Path.Combine(Application.persistentDataPath, "Entities");
            // CreateDirectory does nothing if the folder already exists. The load methods do not
            // create the folder, so loading before any save fails to open the file.
            Directory.CreateDirectory(entitiesFolder);
            var filePath = Path.Combine(entitiesFolder, filename + ".mock.bytes");

            Stream stream = File.Open(filePath, FileMode.Create);
            var formatter = new BinaryFormatter();
            // BinaryFormatter needs every entity, and every value stored in it, to be
            // serializable.
            formatter.Serialize(stream, this);
            stream.Close();
        }

        public static Entities LoadFromFile(string filename)
        {
            filename = filename.Replace('/', '!');

            var entitiesFolder = Path.Combine(Application.persistentDataPath, "Entities");
            var filePath = Path.Combine(entitiesFolder, filename + ".mock.bytes");
            Stream stream = File.Open(filePath, FileMode.Open);
            var formatter = new BinaryFormatter();
            // A file holding another type makes this cast throw, whereas LoadFromXml uses as and
            // returns null instead.
            var entities = (Entities)formatter.Deserialize(stream);
            stream.Close();

            return entities;
        }

        public void SaveToXml(string filename)
        {
            filename = filename.Replace('/', '!');

            var entitiesFolder = Path.Combine(Application.persistentDataPath, "Entities");
            Directory.CreateDirectory(entitiesFolder);
            var filePath = Path.Combine(entitiesFolder, filename + ".xml");

            var serializer = new XmlSerializer(typeof(Entities));
            using (var stream = new FileStream(filePath, FileMode.Create))
            {
                serializer.Serialize(stream, this);
            }
        }

        public static Entities LoadFromXml(string filename)
        {
            filename = filename.Replace('/', '!');

            var entitiesFolder = Path.Combine(Application.persistentDataPath, "Entities");
            var filePath = Path.Combine(entitiesFolder, filename + ".xml");
            var serializer = new XmlSerializer(typeof(Entities));
            using (var stream = new FileStream(filePath, FileMode.Open))
            {
                return serializer.Deserialize(stream) as Entities;
            }
        }
    }
}
