/*
 * Holds one product scraped from a page, along with the text parsing that extracts its fields from
 * an HTML fragment. The three-argument constructor stores the fragment and fills each field by
 * searching for a fixed marker, then taking the text between the next '>' and the following '<'.
 * XmlSerializer uses the parameterless constructor when reading snapshots. Because block is not
 * serialized, loaded products have an empty fragment.
 */
using System;
using System.Xml.Serialization;
using System.Windows;

namespace WebCheck
{
    public class ProductInfo
    {
        [XmlIgnore]
        public string block;
        [XmlElement(Order = 1)]
        public string Page { get; set; }
        [XmlElement(Order = 2)]
        public string Category { get; set; }
        [XmlElement(Order = 3)]
        public string Code { get; set; }
        [XmlElement(Order = 4)]
        public string Name { get; set; }
        [XmlElement(Order = 5)]
        public string PriceIncTax { get; set; }
        [XmlElement(Order = 6)]
        public string PriceExcTax { get; set; }
        [XmlElement(Order = 7)]
        public string Quantity { get; set; }
        [XmlElement(Order = 8)]
        public DateTime DateOfCheck { get; set; }

        public ProductInfo()
        {
            block = string.Empty;
            Category = string.Empty;
            Name = string.Empty;
            Code = string.Empty;
            PriceIncTax = string.Empty;
            PriceExcTax = string.Empty;
            Quantity = string.Empty;
            Page = string.Empty;
            // new DateTime(ticks) has Kind Unspecified, unlike DateTime.Now; deserialization
            // overwrites this value when the element is present.
            DateOfCheck = new DateTime(DateTime.Now.Ticks);
        }

        public ProductInfo(string block, string page, string category)
        {
            // block must be set before the Parse calls, which all read it.
            this.block = block;
            this.Category = category;
            this.Name = ParseProductName();
            this.Code = ParseProductCode();
            this.PriceIncTax = ParseProductPriceIncTax();
            this.PriceExcTax = ParseProductPriceExcTax();
            this.Quantity = ParseProductQuantity();
            this.Page = page;
            this.DateOfCheck = new DateTime(DateTime.Now.Ticks);
        }

        /// <summary>
        /// Locates the product-id marker, then the next "strong" tag, and returns its inner text
        /// trimmed; once the marker is found, "strong", '&gt;' and '&lt;' must follow it, or a
        /// Substring call throws.
        /// </summary>
        public string ParseProductCode()
        {
            string result = string.Empty;
            int pos = block.IndexOf("class=\"product-id\"");
            if (pos >= 0)
            {
                result = block.Substring(pos);
                pos = result.IndexOf("strong");
                result = result.Substring(pos);
                pos = result.IndexOf(">") + 1;
                result = result.Substring(pos);
                result = result.Substring(0, result.IndexOf("<"));
                result = result.Trim();
            }
            return result;
        }

        /// <summary>
        /// Same pattern with the product-name heading and its link: returns the trimmed link text.
        /// </summary>
        public string ParseProductName()
        {
            string result = string.Empty;
            int pos = block.IndexOf("h2 class=\"product-name\"");
            if (pos >= 0)
            {
                result = block.Substring(pos);
                pos = result.IndexOf("a href=");
                result = result.Substring(pos);
                pos = result.IndexOf(">") + 1;
                result = result.Substring(pos);
                result = result.Substring(0, result.IndexOf("<"));
                result = result.Trim();
            }
            return result;
        }

        /// <summary>
        /// Example: "&lt;span id="price-including-tax-7"&gt; 1 299,00 &lt;/span&gt;" yields "1
        /// 299,00"; the marker omits the closing quote, so any id suffix matches. An absent marker
        /// gives an empty string.
        /// </summary>
        public string ParseProductPriceIncTax()
        {
            string result = string.Empty;
            int pos =  block.IndexOf("id=\"price-including-tax");
            if (pos >= 0)
            {
                result = block.Substring(pos);
                pos = result.IndexOf(">")+1;
                result = result.Substring(pos);
                result = result.Substring(0, result.IndexOf("<"));
                result = result.Trim();
            }
            return result;
        }

        public string ParseProductPriceExcTax()
        {
            string result = string.Empty;
            int pos = block.IndexOf("id=\"price-excluding-tax");
            if (pos >= 0)
            {
                result = block.Substring(pos);
                pos = result.IndexOf(">")+1;
                result = result.Substring(pos);
                result = result.Substring(0, result.IndexOf("<"));
                result = result.Trim();
            }
            return result;
        }

        /// <summary>
        /// Returns the trimmed text of the element with the product-stock class; it is stored as
        /// text, not as a number.
        /// </summary>
        public string ParseProductQuantity()
        {
            string result = string.Empty;
            int pos = block.IndexOf("class=\"product-stock\"");
            if (pos >= 0)
            {
                result = block.Substring(pos);
                pos = result.IndexOf(">")+1;
                result = result.Substring(pos);
                result = result.Substring(0, result.IndexOf("<"));
                result = result.Trim();
            }
            return result;
        }
    }
}
