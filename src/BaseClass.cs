using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace PocketCallBouncer
{
    /// <summary>
    /// Base form holding the settings and the bounce list; both are kept in files beside the
    /// program's .exe.
    /// </summary>
    public class BaseClass : Form
    {
        private static readonly string AppFolder = Path.GetDirectoryName(typeof(BaseClass).Assembly.Location);
        private static readonly string ConfigFile = Path.Combine(AppFolder, "Configuration.xml");
        private static readonly string BounceListFile = Path.Combine(AppFolder, "BounceList.txt");

        protected Configuration MyConfig;

        /// <summary>
        /// The bounce list as shown in the grids.
        /// </summary>
        protected DataTable PhoneDataTable = new DataTable("tblPhoneData");

        /// <summary>
        /// The bounce list as compared against callers.
        /// </summary>
        protected List<string> BounceNumbers = new List<string>();

        public BaseClass()
        {
            PhoneDataTable.Columns.Add("PhoneNumber", typeof(string));
        }

        /// <summary>
        /// Reads the saved settings; defaults when nothing is saved yet.
        /// </summary>
        protected void LoadConfiguration()
        {
            MyConfig = new Configuration();
            if (File.Exists(ConfigFile))
            {
                using (StreamReader reader = new StreamReader(ConfigFile))
                {
                    MyConfig = (Configuration)new XmlSerializer(typeof(Configuration)).Deserialize(reader);
                }
            }
        }

        protected static void SaveConfiguration(Configuration config)
        {
            using (StreamWriter writer = new StreamWriter(ConfigFile))
            {
                new XmlSerializer(typeof(Configuration)).Serialize(writer, config);
            }
        }

        /// <summary>
        /// Reads the saved numbers, one a line, afresh into PhoneDataTable and BounceNumbers.
        /// </summary>
        protected void LoadBouncerList()
        {
            PhoneDataTable.Clear();
            BounceNumbers.Clear();
            if (File.Exists(BounceListFile))
            {
                foreach (string number in File.ReadAllLines(BounceListFile))
                {
                    PhoneDataTable.Rows.Add(number);
                    BounceNumbers.Add(number);
                }
            }
        }

        protected static void SaveBouncerList(DataTable phoneData)
        {
            List<string> numbers = new List<string>();
            foreach (DataRow row in phoneData.Select())
            {
                numbers.Add(row["PhoneNumber"].ToString());
            }
            File.WriteAllLines(BounceListFile, numbers.ToArray());
        }

        protected void vibrateMe()
        {
            Vibrator.Vibrate(MyConfig.VibrateTime);
        }
    }
}
