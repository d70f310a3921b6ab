/*
 * Runs one full check when the window is created. It reads the page list, loads the newest saved
 * snapshot, downloads each page and cuts it into product blocks, then saves the new snapshot and
 * the difference report. WebCheckAllPage scans lines for category headings and list-item products.
 * WebCheck scans for product-info div blocks and uses CountDivs to find where each block ends.
 * Both fill actualCheck and the text box, and both load lastCheck before actualCheck.Save, because
 * saving creates a newer numbered file that GetLastFileName(0) would return afterwards.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace WebCheck
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        public List<ProductInfo> productInfoHtml = new List<ProductInfo>();
        public ProductInfoList lastCheck = new ProductInfoList();
        public ProductInfoList actualCheck = new ProductInfoList();
        private PagesToCheckCfg pagesToCheck = new PagesToCheckCfg();
        private CheckResult checkResult = new CheckResult();

        /// <summary>
        /// The check runs synchronously inside the constructor and the window is closed right after
        /// it, so the program does its work once per start.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            WebCheckAllPage();
            Close();
        }

        /// <summary>
        /// Count number of opening divs
        /// and substract number of closing divs
        /// </summary>
        /// <param name="text"></param>
        /// <returns>&lt;0 too many closing divs
        ///          =0 OK
        ///          &gt;0 in progress, some divs not closed yet</returns>
        private int CountDivs(string text)
        {
            // Example: "<div class="a"><div>x</div>" splits on '<' into "", "div class="a">",
            // "div>x" and "/div>", giving +1 +1 -1 = 1. Only tag names right after '<' (after
            // leading spaces) count, and the result can be negative.
            int result = 0;
            string[] words = text.Split(new char[] { '<' });
            string line = string.Empty;
            foreach (string word in words)
            {
                line = word.TrimStart();
                if (line.Length >= 3)
                {
                    if (line.Substring(0,3).Equals("div")) result++;
                }
                if (line.Length >= 4)
                {
                    if (line.Substring(0, 4).Equals("/div")) result--;
                }
            }
            return result;
        }

        private void WebCheckAllPage()
        {
            string line = string.Empty;
            string block = string.Empty;
            string currentCategory = string.Empty;

            // Each line of the config file is one URL to download.
            pagesToCheck.Load();
            // When no snapshot exists, GetLastFileName(0) returns null, File.Exists gives false
            // and lastCheck stays empty, so every current product is reported as added.
            if (File.Exists(lastCheck.GetLastFileName(0)))
            {
                lastCheck.Load();
            }
            int pos = 0;
            WebClient wc = new WebClient();
            foreach (string page in pagesToCheck.htmlPages)
            {
                // The category is reset per page, so products before the first heading on a page
                // get an empty category rather than the previous page's one.
                currentCategory = string.Empty;
                using (Stream stream = wc.OpenRead(page))
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        while ((line = reader.ReadLine()) != null)
                        {
                            pos = line.IndexOf("h3 id=\"cat");
                            if (pos >= 0)
                            {
                                // Heading lines are joined without line breaks up to the one
                                // holding "</h3>"; if the stream ends first, ReadLine returns null
                                // and the next IndexOf throws.
                                block += line.Trim();
                                while (line.IndexOf("</h3>") == -1)
                                {
                                    line = reader.ReadLine();
                                    block += line.Trim();
                                }
                                // Example: "<h3 id="cat5">Tools</h3>" gives "h3
                                // id="cat5">Tools</h3>", then the text after the first '>' and
                                // before the next '<', "Tools".
                                currentCategory = block.Substring(block.IndexOf("h3 id=\"cat"));
                                pos = currentCategory.IndexOf(">") + 1;
                                currentCategory = currentCategory.Substring(pos);
                                currentCategory = currentCategory.Substring(0, currentCategory.IndexOf("<"));
                                currentCategory = currentCategory.Trim();
                                // block is shared with the product parsing below, so it is cleared
                                // before its next use.
                                block = string.Empty;
                            }
                            if (line.IndexOf("li class=\"item ") >= 0)
                            {
                                // A product's lines, each ending in CRLF, are collected up to the
                                // one holding "</li>" and parsed with the page URL and the latest
                                // heading of this page.
                                block += line.Trim() +"\r\n";
                                while (line.IndexOf("</li>") == -1)
                                {
                                    line = reader.ReadLine();
                                    block += line.Trim() + "\r\n";
                                }
                                actualCheck.productInfo.Add(new ProductInfo(block, page, currentCategory));
                                block = string.Empty;
                            }
                        }
                    }
                }
            }
            foreach(ProductInfo item in actualCheck.productInfo)
            {
                tbxVypis.Text += item.Category+" - "+item.Code+" - "+item.Name+" - "+item.PriceIncTax+" - "+item.PriceExcTax+"\r\n";
            }
            // Order matters: Save writes the next numbered file, then Compare uses the snapshot
            // loaded above as the old side.
            actualCheck.Save();
            checkResult.Compare(lastCheck.productInfo, actualCheck.productInfo);
            checkResult.Save();
        }

        /// <summary>
        /// Takes each product as the block that starts at a product-info div and ends when opening
        /// and closing divs balance; products get no category.
        /// </summary>
        private void WebCheck()
        {
            string line = string.Empty;
            string block = string.Empty;
            string output = string.Empty;
            int skobky = 0;

            pagesToCheck.Load();
            if (File.Exists(lastCheck.GetLastFileName(0)))
            {
                lastCheck.Load();
            }
            
            WebClient wc = new WebClient();
            foreach (string page in pagesToCheck.htmlPages)
            {
                using (Stream stream = wc.OpenRead(page))
                {
                    using (StreamReader reader = new StreamReader(stream))
                    {
                        while ((line = reader.ReadLine()) != null)
                        {
                            if (line.IndexOf("div class=\"product-info\"") >= 0)
                            {
                                // skobky is the running div balance; lines are added while it
                                // stays above zero, so a block that opens and closes on one line
                                // ends at once.
                                skobky += CountDivs(line);
                                block += line.Trim() + "\r\n";
                                while (skobky > 0)
                                {
                                    line = reader.ReadLine();
                                    block += line.Trim() + "\r\n";
                                    skobky += CountDivs(line);
                                }
                                actualCheck.productInfo.Add(new ProductInfo(block, page, String.Empty));
                                block = string.Empty;
                            }
                        }
                        // actualCheck.productInfo grows across pages, so the text box is rewritten
                        // after each page with every product found so far.
                        output = string.Empty;
                        foreach(ProductInfo item in actualCheck.productInfo)
                        {
                            output += item.Name + "-" + item.PriceIncTax + "-" + item.PriceExcTax + "\r\n";
                        }
                        tbxVypis.Text = output;
                    }
                }
            }
            actualCheck.Save();
            checkResult.Compare(lastCheck.productInfo, actualCheck.productInfo);
            checkResult.Save();
        }
    }
}
