using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;
using System.IO;
using System.Linq;
using System;

namespace Upgrades
{
    /// <summary>
    /// Stores information about skills and items upgrade.
    /// </summary>
    public class UpgradesStorage : MonoBehaviour
    {
        /// <summary>
        /// Singleton for this class.
        /// </summary>
        public static UpgradesStorage Instance;
        
        /// <summary>
        /// File path for the skill items parameters.
        /// </summary>
        private readonly string FilePath = "Upgrades.xml";
        
        /// <summary>
        /// File path for the magic skill items parameters.
        /// </summary>
        private readonly string FilePathMagic = "SkillParametersMagic.xml";

        /// <summary>
        /// List of skill items parameters.
        /// </summary>
        [SerializeField] private List<UpgradeItem> items = new List<UpgradeItem>();
        
        /// <summary>
        /// List of magic skill items parameters.
        /// </summary>
        [SerializeField] private List<MagicSkillParameters> magicSkillParameters = new List<MagicSkillParameters>();

        /// <summary>
        /// Get and set to the item items
        /// </summary>
        public List<UpgradeItem> Items
        {
            get
            {
                return items;
            }

            set
            {
            }
        }

	    public List<MagicSkillParameters> MagicSkillParameters
		{
		    get
		    {
			    return magicSkillParameters;
		    }

		    set
		    {
		    }
	    }
        private void Awake()
        {
            Resources.UnloadUnusedAssets();
            Instance = this;
            LoadFromResourcesFolder();
        }

        /// <summary>
        /// Overwrite the resource files with the current skill items and magic skill parameters.
        /// </summary>
        public void SaveToFile()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(List<UpgradeItem>));
            using (FileStream stream = new FileStream(Directory.GetCurrentDirectory() + "/Assets/Resources/" + FilePath, FileMode.Create))
            {
                serializer.Serialize(stream, items);
            }
            serializer = new XmlSerializer(typeof(List<MagicSkillParameters>));
            using (FileStream stream = new FileStream(Directory.GetCurrentDirectory() + "/Assets/Resources/" + FilePathMagic, FileMode.Create))
            {
                serializer.Serialize(stream, magicSkillParameters);
            }
        }

        /// <summary>
        /// Load skill items and magic skill parameters from the resource files.
        /// </summary>
        public void LoadFromFile()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(List<UpgradeItem>));
            using (FileStream stream = new FileStream(Directory.GetCurrentDirectory() + "/Assets/Resources/" + FilePath, FileMode.Open))
            {
                items = (List<UpgradeItem>)serializer.Deserialize(stream);
            }
            serializer = new XmlSerializer(typeof(List<MagicSkillParameters>));
            using (FileStream stream = new FileStream(Directory.GetCurrentDirectory() + "/Assets/Resources/" + FilePathMagic, FileMode.Open))
            {
                magicSkillParameters = (List<MagicSkillParameters>)serializer.Deserialize(stream);
            }
        }

        /// <summary>
        /// Get information about skill and item upgrade from resources folder
        /// </summary>
		public void LoadFromResourcesFolder()
		{
			XmlSerializer serializer = new XmlSerializer(typeof(List<UpgradeItem>));
			TextAsset asset = (TextAsset)Resources.Load(FilePath.Split('.')[0], typeof(TextAsset));
			using (StringReader sr = new StringReader(asset.text))
			{
                items = (List<UpgradeItem>)serializer.Deserialize(sr);                
			}
		}

        /// <summary>
        /// Get information about item
        /// </summary>
        /// <param name="key">skill popup item</param>
        /// <returns>Chosen popup item</returns>
        public UpgradeItem GetItem(UpgradeKey key)
        {
            return Items.Find((UpgradeItem item) =>
            {
                return item.key == key;
            });
        }

	    public MagicSkillParameters GetMagicParameters(UpgradeKey key)
	    {
		    return MagicSkillParameters.Find((MagicSkillParameters item) =>
			    {
				    return item.key == key;
			    });
	    }

        /// <summary>
        /// Getting items of popup by the upgrade(skill) item type
        /// </summary>
        /// <param name="upgradeType">Type of the item</param>
        /// <returns>Linq query</returns>
		public IEnumerable<UpgradeItem> GetItemsByType(UpgradeType upgradeType)
		{
			return Items.Where(item => item.type == upgradeType);
		}	
    }
}
