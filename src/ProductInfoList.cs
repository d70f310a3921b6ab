/*
 * Stores one check's products and saves or loads them as numbered XML snapshots, prodinfo001.xml
 * and up, in the working directory. GetLastFileName picks a name by number: Save always writes to
 * the next free number and Load() reads the highest, so a Load after a Save returns the data just
 * written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Collections;
using System.Xml.Serialization;
using System.Windows;

namespace WebCheck
{    
    public class ProductInfoList
    {
        public List<ProductInfo> productInfo;

        public ProductInfoList()
        {
            productInfo = new List<ProductInfo>();
        }

        ///
        /// offset = 0  = last file  prodinfo057.xml
        /// offset = -1 = last file -1 prodinfo056.xml
        /// offset = -2 = last file -2 prodinfo055.xml, pokud existuje
        /// offset = 1  = next file prodinfo058.xml;
        public string GetLastFileName(int offset)
        {
            // Example: with prodinfo003 and prodinfo005 present, index is 1, so offset 0 gives
            // prodinfo005.xml, -1 gives prodinfo003.xml, -2 gives null and 1 gives
            // prodinfo006.xml. With no files, offset 1 gives prodinfo001.xml and offset 0 gives
            // null. Names are returned without a directory.
            String result = null;
            int last = 0;
            int current = 0;
            IEnumerable<string> filesXML = Directory.EnumerateFiles(Directory.GetCurrentDirectory(), "prodinfo???.xml");
            if (filesXML == null)
            {
                if (offset == 1) return "prodinfo001.xml";
                else return null;
            }
            // SortedList orders by number, so GetByIndex walks snapshots from oldest to newest.
            SortedList sl = new SortedList();
            foreach (string item in filesXML)
            {
                // The three characters after "prodinfo" must be digits, or int.Parse throws.
                current = int.Parse(Path.GetFileNameWithoutExtension(item).Substring("prodinfo".Length, 3));
                sl.Add(current, Path.GetFileNameWithoutExtension(item));
                if (current > last) last = current;
            }
            int index = sl.Count-1;
            if (offset < -1*index || offset > 1) return null;
            if (offset == 1)
                result = string.Format("prodinfo{0:D3}.xml", last+1);
            else
            {
                index += offset;
                result = string.Format("{0}.xml", sl.GetByIndex(index).ToString());
            }
            return result;
        }

        public bool Save()
        {
            string fileName = GetLastFileName(1);
            try
            {
                XmlSerializer xmlSerializer = new XmlSerializer(productInfo.GetType());
                using (StreamWriter writer = new StreamWriter(fileName))
                {
                    xmlSerializer.Serialize(writer, productInfo);
                }
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }

        public bool Load()
        {
            string fileName = GetLastFileName(0);
            return Load(fileName);
        }

        /// <summary>
        /// The loaded list replaces productInfo; on any error, including a null name when no
        /// snapshot exists, the old list stays and false is returned.
        /// </summary>
        public bool Load(string filename)
        {
            try
            {
                XmlSerializer xmlSerializer = new XmlSerializer(productInfo.GetType());
                using (StreamReader reader = new StreamReader(filename))
                {
                    productInfo = (List<ProductInfo>)xmlSerializer.Deserialize(reader);
                }
                return true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return false;
            }
        }
    }
}
