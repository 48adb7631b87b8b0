/*
 * Writes build details to the log once at startup. It reads the BuildVersion TextAsset from
 * Resources and takes the build number from its JSON. It then adds the product name, package
 * identifier and version, logs them as one block, and destroys its GameObject.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace VELMENEX.DevKit.BuildVersion
{
    public class Info : MonoBehaviour
    {
        public const string fileName = "BuildVersion";

        private void Start()
        {
            var info = "****************BuildVersion****************\n";
            // A missing or malformed asset throws inside the try and is logged; the block is then
            // written without its Build line.
            try
            {
                var ta = Resources.Load<TextAsset>(fileName);
                var data = JsonConvert.DeserializeObject<Data>(ta.text);
                info += "Build = " + data.build + "\n";
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
            }
            info += "ProductName = " + Application.productName + "\n";
            info += "PackageName = " + Application.identifier + "\n";
            info += "VersionName = " + Application.version + "\n";
            info += "********************************************";
            Debug.Log(info);

            Destroy(gameObject);
        }
    }

    public class Data
    {
        /// <summary>
        /// Filled from JSON such as {"build": 12}.
        /// </summary>
        public int build;
    }
}
