/*
 * Compares two product snapshots and records the products whose details changed, appeared or
 * disappeared, then writes those records to an XML file. CheckResultStruct holds one product's old
 * and new values side by side. Compare fills these records first from the previous list, then
 * matches each current product by page, old category and code, and finally keeps only the records
 * with some differing field. Save serializes the kept records to webcheck.xml in the working
 * directory. Compare only appends, so differences and differtmp keep their entries from earlier
 * calls on the same instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using System.IO;
using System.Windows;

namespace WebCheck
{
    /// <summary>
    /// One product's values from both checks; the XmlElement orders fix the element sequence in the
    /// saved XML.
    /// </summary>
    public class CheckResultStruct
    {
        [XmlElement(Order = 1)]
        public string pageName;
        [XmlElement(Order = 2)]
        public string oldCategory;
        [XmlElement(Order = 3)]
        public string newCategory;
        [XmlElement(Order = 4)]
        public string oldCode;
        [XmlElement(Order = 5)]
        public string newCode;
        [XmlElement(Order = 6)]
        public string oldName;
        [XmlElement(Order = 7)]
        public string newName;
        [XmlElement(Order = 8)]
        public string oldPriceIncTax;
        [XmlElement(Order = 9)]
        public string newPriceIncTax;
        [XmlElement(Order = 10)]
        public string oldPriceExcTax;
        [XmlElement(Order = 11)]
        public string newPriceExcTax;
        [XmlElement(Order = 12)]
        public string oldQuantity;
        [XmlElement(Order = 13)]
        public string newQuantity;
        [XmlElement(Order = 14)]
        public DateTime oldDateOfCheck;
        [XmlElement(Order = 15)]
        public DateTime newDateOfCheck;

        /// <summary>
        /// Empty strings let Compare call Equals on every field without null checks, and
        /// DateTime.MinValue (zero ticks) marks a side that has no product; for a product found
        /// only in the new check, every old field stays empty, so it differs and is reported.
        /// </summary>
        public CheckResultStruct()
        {
            pageName = string.Empty;
            oldCategory = string.Empty;
            newCategory = string.Empty;
            oldCode = string.Empty;
            newCode = string.Empty;
            oldName = string.Empty;
            newName = string.Empty;
            oldPriceIncTax = string.Empty;
            newPriceIncTax = string.Empty;
            oldPriceExcTax = string.Empty;
            newPriceExcTax = string.Empty;
            oldQuantity = string.Empty;
            newQuantity = string.Empty;
            oldDateOfCheck = DateTime.MinValue;
            newDateOfCheck = DateTime.MinValue;
        }
    }

    public class CheckResult
    {
        public List<CheckResultStruct> differences;
        /// <summary>
        /// Working list with one record per previous product plus one per unmatched current
        /// product; only Compare reads it.
        /// </summary>
        private List<CheckResultStruct> differtmp;

        public CheckResult()
        {
            differences = new List<CheckResultStruct>();
            differtmp = new List<CheckResultStruct>();
        }

        public void Compare(List<ProductInfo> prev, List<ProductInfo> actual)
        {
            foreach (ProductInfo item in prev)
            {
                differtmp.Add(new CheckResultStruct());
                differtmp.Last().pageName = item.Page;
                differtmp.Last().oldCategory = item.Category;
                differtmp.Last().oldCode = item.Code;
                differtmp.Last().oldName = item.Name;
                differtmp.Last().oldPriceExcTax = item.PriceExcTax;
                differtmp.Last().oldPriceIncTax = item.PriceIncTax;
                differtmp.Last().oldQuantity = item.Quantity;
                differtmp.Last().oldDateOfCheck = item.DateOfCheck;
            }

            int tmpIndex = -1;
            foreach (ProductInfo item in actual)
            {
                // Find returns null when no previous record matches, and IndexOf(null) then gives
                // -1 because the list holds no nulls. If two previous products share page,
                // category and code, only the first is ever matched, and the second keeps empty
                // new fields.
                tmpIndex = differtmp.IndexOf(differtmp.Find(r => r.pageName == item.Page &&
                                                           r.oldCategory == item.Category &&
                                                           r.oldCode == item.Code));
                // A current product with no previous match becomes a record with only new fields,
                // so it is reported as added.
                if (tmpIndex == -1)
                {
                    differtmp.Add(new CheckResultStruct());
                    differtmp.Last().pageName = item.Page;
                    differtmp.Last().newCategory = item.Category;
                    differtmp.Last().newCode = item.Code;
                    differtmp.Last().newName = item.Name;
                    differtmp.Last().newPriceExcTax = item.PriceExcTax;
                    differtmp.Last().newPriceIncTax = item.PriceIncTax;
                    differtmp.Last().newQuantity = item.Quantity;
                    differtmp.Last().newDateOfCheck = item.DateOfCheck;
                }
                else
                {
                    // The match keys are compared with oldCategory and oldCode, so newCategory and
                    // newCode equal them here; a product moved to another category gets two
                    // records instead, one with empty new fields and one with empty old fields.
                    differtmp[tmpIndex].newCategory = item.Category;
                    differtmp[tmpIndex].newCode = item.Code;
                    differtmp[tmpIndex].newName = item.Name;
                    differtmp[tmpIndex].newPriceExcTax = item.PriceExcTax;
                    differtmp[tmpIndex].newPriceIncTax = item.PriceIncTax;
                    differtmp[tmpIndex].newQuantity = item.Quantity;
                    differtmp[tmpIndex].newDateOfCheck = item.DateOfCheck;
                }
            }

            foreach (CheckResultStruct item in differtmp)
            {
                // Dates are left out of the test, so a record whose text fields all match is
                // dropped even though its check dates differ.
                if (!item.oldCategory.Equals(item.newCategory) ||
                    !item.oldCode.Equals(item.newCode) ||
                    !item.oldName.Equals(item.newName) ||
                    !item.oldPriceExcTax.Equals(item.newPriceExcTax) ||
                    !item.oldPriceIncTax.Equals(item.newPriceIncTax) ||
                    !item.oldQuantity.Equals(item.newQuantity))
                {
                    // Zero ticks means the product was absent from the current check, so the
                    // removal is stamped with the current time.
                    if (item.newDateOfCheck.Ticks == 0) item.newDateOfCheck = new DateTime(DateTime.Now.Ticks);
                    differences.Add(item);
                }
            }
        }

        /// <summary>
        /// Overwrites webcheck.xml with all kept records; any I/O or serialization error is shown
        /// in a message box and reported as false.
        /// </summary>
        public bool Save()
        {
            try
            {
                XmlSerializer xmlSerializer = new XmlSerializer(differences.GetType());
                using (StreamWriter writer = new StreamWriter("webcheck.xml"))
                {
                    xmlSerializer.Serialize(writer, differences);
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
