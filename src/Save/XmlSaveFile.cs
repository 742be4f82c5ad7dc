using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using UnityEngine;

namespace PMod.Save
{
    public class SaveData
    {
        public ModOptionsSaveData modOptions = new ModOptionsSaveData();
        public Dictionary<RunID, ILStats> ilStats = new Dictionary<RunID, ILStats>();
    }

    /// <summary>
    /// The mod's one save file, in the engine's data folder. It is read once, when it is there,
    /// and written again after each change.
    /// </summary>
    public class XmlSaveFile : SingletonMonoBehaviour<XmlSaveFile>
    {
        const string FILE_NAME = "PModSave.xml";

        public SaveData saveData = new SaveData();

        public XmlSaveFile()
        {
            if (File.Exists(FilePath()))
            {
                Load();
            }
        }

        string FilePath()
        {
            return Path.Combine(Application.persistentDataPath, FILE_NAME);
        }

        void Load()
        {
            XElement root = XElement.Load(FilePath());
            saveData.modOptions = FromElement<ModOptionsSaveData>(root.Element("modOptions"));
            foreach (XElement run in root.Elements("run"))
            {
                saveData.ilStats[RunID.FromSplitsLine((string)run.Attribute("id"))] = FromElement<ILStats>(run);
            }
        }

        public void Save()
        {
            XElement root = new XElement("PModSave", ToElement("modOptions", saveData.modOptions));
            foreach (KeyValuePair<RunID, ILStats> run in saveData.ilStats)
            {
                XElement element = ToElement("run", run.Value);
                // The run's id is written as a splits line, the layout RunID reads back.
                element.SetAttributeValue("id", run.Key.ToSplitsLine());
                root.Add(element);
            }
            Directory.CreateDirectory(Application.persistentDataPath);
            root.Save(FilePath());
        }

        /// <summary>
        /// Every public field, a whole number or an enum, as an attribute by number, so that a
        /// value with no name in its enum is kept too. A null field is left out.
        /// </summary>
        static XElement ToElement(string name, object data)
        {
            XElement element = new XElement(name);
            foreach (FieldInfo field in data.GetType().GetFields())
            {
                object value = field.GetValue(data);
                if (value != null)
                {
                    element.SetAttributeValue(field.Name, Convert.ToInt32(value));
                }
            }
            return element;
        }

        static T FromElement<T>(XElement element) where T : new()
        {
            T data = new T();
            foreach (FieldInfo field in typeof(T).GetFields())
            {
                XAttribute attribute = element.Attribute(field.Name);
                Type type = Nullable.GetUnderlyingType(field.FieldType) ?? field.FieldType;
                if (attribute != null)
                {
                    field.SetValue(data, type.IsEnum ? Enum.ToObject(type, (int)attribute) : (int)attribute);
                }
            }
            return data;
        }
    }
}
