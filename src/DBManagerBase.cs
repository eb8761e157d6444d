/*
 * Loads an XML file into named records: each child of the root becomes a DBClassEntity keyed by
 * its element name, and each of its children becomes a typed value. The XML comes from dataURL
 * when web is set, otherwise from a Resources text asset; subclasses set fileName in Awake, then
 * call Load.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

[ExecuteInEditMode]
public class DBManagerBase : MonoBehaviour
{
    private Dictionary<string, DBClassEntity> data = new Dictionary<string, DBClassEntity>();

    [SerializeField]
    private bool web;
    [SerializeField]
    private string dataURL = string.Empty;
    protected string fileName;

    public DBClassEntity this[string className]
    {
        get
        {
            // Throws KeyNotFoundException for a class name the loaded file does not contain.
            return data[className];
        }
    }

    public virtual void Awake()
    {
    }

    public void Load()
    {
        // Reloading starts from an empty table, so records missing from the new file disappear.
        data.Clear();
        XmlDocument doc = new XmlDocument();
        // With no resolver, references to external DTDs or entities are not fetched.
        doc.XmlResolver = null;

        if (web)
        {
            doc.Load(dataURL);
        }
        else
        {
            // Resources paths drop the extension, so waves.xml is loaded as the asset named waves.
            doc.LoadXml(((TextAsset)Resources.Load(Path.GetFileNameWithoutExtension(fileName), typeof(TextAsset))).text);
        }

        var wavesAndGeneralData = doc.FirstChild;
   
        foreach (XmlElement classElement in wavesAndGeneralData.ChildNodes)
        {
            var entity = new DBClassEntity(this);

            foreach (XmlElement element in classElement.ChildNodes)
            {
                var name = element.Name;
                var type = element.GetAttribute("type");
                var val = element.GetAttribute("val");

                // Elements whose type matches none of these cases are skipped.
                switch (type)
                {
                    case "System.String":
                        entity.SetValue(name, val);
                        break;
                    case "System.Int32":
                        entity.SetValue(name, Convert.ToInt32(val));
                        break;
                    case "System.Single":
                        entity.SetValue(name, Convert.ToSingle(val, CultureInfo.InvariantCulture));
                        break;
                    case "UnityEngine.Vector2":
                        // Vectors are colon-separated, e.g. val "1:2.5" becomes Vector2(1, 2.5).
                        string[] xy = val.Split(':');
                        entity.SetValue(name, new Vector2(Convert.ToSingle(xy[0], CultureInfo.InvariantCulture), Convert.ToSingle(xy[1], CultureInfo.InvariantCulture)));
                        break;
                    case "UnityEngine.Vector3":
                        string[] xyz = val.Split(':');
                        entity.SetValue(name, new Vector3(
                            Convert.ToSingle(xyz[0], CultureInfo.InvariantCulture),
                            Convert.ToSingle(xyz[1], CultureInfo.InvariantCulture),
                            Convert.ToSingle(xyz[2], CultureInfo.InvariantCulture)));
                        break;
                }
            }

            // Two classes with the same element name make Add throw.
            data.Add(classElement.Name, entity); // Table entry
        }
    }
}
