/*
 * Tests for parsing a product block, saving numbered product snapshots, comparing two snapshots
 * and storing the page list, run with xUnit. Every fixture except the parsing one derives from
 * InTempDirectory, so each test starts in an empty temporary working directory and relative file
 * names such as prodinfo001.xml or webcheck.xml land there. Parallel runs are switched off because
 * the working directory is shared by the whole process and one test would otherwise move another's
 * files.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WebCheck.Tests
{
    /// <summary>
    /// The classes read and write in the current directory, so each test gets a fresh one.
    /// </summary>
    public abstract class InTempDirectory : IDisposable
    {
        /// <summary>
        /// Captured when the object is built so Dispose can return to it.
        /// </summary>
        private readonly string previousDirectory = Directory.GetCurrentDirectory();
        protected readonly string directory = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        /// <summary>
        /// Field initializers have already chosen the random directory by the time this body runs.
        /// </summary>
        protected InTempDirectory()
        {
            // The directory must exist before it can become the current directory.
            Directory.CreateDirectory(directory);
            Directory.SetCurrentDirectory(directory);
        }

        public void Dispose()
        {
            // Leaving the directory first means the process no longer sits in it when it is
            // deleted.
            Directory.SetCurrentDirectory(previousDirectory);
            // Recursive delete also removes every file the test wrote.
            Directory.Delete(directory, true);
        }

        /// <summary>
        /// Only category, code and price including tax vary; the name is derived from the code, so
        /// "P-100" gives "Cup P-100" as checked in the snapshot test.
        /// </summary>
        protected static ProductInfo Product(string category, string code, string priceIncTax)
        {
            return new ProductInfo { Page = "http://localhost:8000/shop.html", Category = category, Code = code,
                                     Name = "Cup " + code, PriceIncTax = priceIncTax, PriceExcTax = "100,00",
                                     Quantity = "In stock" };
        }
    }

    public class ProductInfoTests
    {
        [Fact]
        public void ParsesAnItemBlockAsThePageIsCut()
        {
            string[] lines = {
                "  <li class=\"item first\">",
                "<h2 class=\"product-name\"><a href=\"/cup-white\" title=\"White cup\">White cup </a></h2>",
                "<div class=\"product-id\">Code: <strong>C-100</strong></div>",
                "<span class=\"price\" id=\"price-including-tax-7\">121,00</span>",
                "<span class=\"price\" id=\"price-excluding-tax-7\"> 100,00 </span>",
                "<p class=\"product-stock\">In stock</p>",
                "</li>" };
            // Each line is trimmed and ended with "\r\n", so the parser gets one string of bare
            // lines.
            string block = string.Join("", lines.Select(l => l.Trim() + "\r\n"));

            ProductInfo item = new ProductInfo(block, "http://localhost:8000/shop.html", "Cups");

            Assert.Equal("C-100", item.Code);
            // The trailing space in "White cup " and the spaces around " 100,00 " are expected to
            // be removed.
            Assert.Equal("White cup", item.Name);
            Assert.Equal("121,00", item.PriceIncTax);
            Assert.Equal("100,00", item.PriceExcTax);
            Assert.Equal("In stock", item.Quantity);
            Assert.Equal("Cups", item.Category);
            Assert.Equal("http://localhost:8000/shop.html", item.Page);

            // A block with none of the marked elements yields empty strings, not null, for all
            // five fields.
            ProductInfo empty = new ProductInfo("<li class=\"item \">\r\n<p>nothing</p>\r\n</li>\r\n", "p", "c");
            Assert.Equal(new[] { "", "", "", "", "" },
                         new[] { empty.Code, empty.Name, empty.PriceIncTax, empty.PriceExcTax, empty.Quantity });
        }
    }

    public class ProductInfoListTests : InTempDirectory
    {
        [Fact]
        public void SavesNumberedSnapshotsAndLoadsTheNewest()
        {
            ProductInfoList list = new ProductInfoList();
            list.productInfo.Add(Product("Cups", "C-100", "121,00"));
            // Each Save writes the whole current list to the next number, so the second file holds
            // both products.
            Assert.True(list.Save());
            list.productInfo.Add(Product("Plates", "P-100", "242,00"));
            Assert.True(list.Save());

            Assert.True(File.Exists("prodinfo001.xml"));
            Assert.True(File.Exists("prodinfo002.xml"));
            // The offset counts from the newest file: 0 gives 002, -1 gives 001 and 1 the next
            // free name 003, while -2 and 2 give null.
            Assert.Equal("prodinfo002.xml", list.GetLastFileName(0));
            Assert.Equal("prodinfo001.xml", list.GetLastFileName(-1));
            Assert.Equal("prodinfo003.xml", list.GetLastFileName(1));
            Assert.Null(list.GetLastFileName(-2));
            Assert.Null(list.GetLastFileName(2));

            ProductInfoList loaded = new ProductInfoList();
            // Load without a name reads the newest snapshot, which is why both codes come back.
            Assert.True(loaded.Load());
            Assert.Equal(new[] { "C-100", "P-100" }, loaded.productInfo.Select(p => p.Code));
            ProductInfo plate = loaded.productInfo[1];
            Assert.Equal(new[] { "http://localhost:8000/shop.html", "Plates", "Cup P-100", "242,00", "100,00", "In stock" },
                         new[] { plate.Page, plate.Category, plate.Name, plate.PriceIncTax, plate.PriceExcTax, plate.Quantity });
        }

        [Fact]
        public void LoadOfAFileThatIsNoSnapshotKeepsTheProducts()
        {
            // Well-formed XML whose content is not a snapshot.
            File.WriteAllText("other.xml", "<config>no snapshot</config>");
            ProductInfoList list = new ProductInfoList();
            list.productInfo.Add(Product("Cups", "C-100", "121,00"));

            // A failed load returns false and leaves the products already in the list.
            Assert.False(list.Load("other.xml"));
            Assert.Equal("C-100", list.productInfo.Single().Code);
        }
    }

    public class CheckResultTests : InTempDirectory
    {
        [Fact]
        public void ComparesSnapshotsAndSavesTheDifferences()
        {
            List<ProductInfo> previous = new List<ProductInfo> {
                Product("Cups", "C-100", "121,00"), Product("Cups", "C-200", "145,20"), Product("Cups", "C-300", "99,00") };
            List<ProductInfo> actual = new List<ProductInfo> {
                Product("Cups", "C-100", "121,00"), Product("Cups", "C-200", "150,00"), Product("Plates", "P-100", "242,00") };
            CheckResult result = new CheckResult();

            result.Compare(previous, actual);

            // C-100 is equal in both lists and gives no entry; C-200 changed price, C-300 vanished
            // and P-100 appeared, giving three entries in that order.
            Assert.Equal(3, result.differences.Count);
            CheckResultStruct changed = result.differences[0];
            Assert.Equal(new[] { "C-200", "C-200", "145,20", "150,00" },
                         new[] { changed.oldCode, changed.newCode, changed.oldPriceIncTax, changed.newPriceIncTax });
            CheckResultStruct removed = result.differences[1];
            // A removed product keeps its old data and has empty new fields.
            Assert.Equal(new[] { "C-300", "", "", "" },
                         new[] { removed.oldCode, removed.newCode, removed.newName, removed.newPriceIncTax });
            // A removal still gets a check date on the new side, while an addition leaves its old
            // date at the default of zero ticks.
            Assert.NotEqual(0, removed.newDateOfCheck.Ticks);
            CheckResultStruct added = result.differences[2];
            Assert.Equal(new[] { "", "P-100", "Plates", "242,00" },
                         new[] { added.oldCode, added.newCode, added.newCategory, added.newPriceIncTax });
            Assert.Equal(0, added.oldDateOfCheck.Ticks);

            // The differences are written as an XML-serialized list of CheckResultStruct to
            // webcheck.xml.
            Assert.True(result.Save());
            List<CheckResultStruct> saved;
            using (StreamReader reader = new StreamReader("webcheck.xml"))
            {
                saved = (List<CheckResultStruct>)new XmlSerializer(typeof(List<CheckResultStruct>)).Deserialize(reader);
            }
            // The saved file keeps the order the comparison produced.
            Assert.Equal(new[] { "C-200", "C-300", "" }, saved.Select(r => r.oldCode));
            Assert.Equal(new[] { "C-200", "", "P-100" }, saved.Select(r => r.newCode));
            Assert.Equal("150,00", saved[0].newPriceIncTax);
        }
    }

    public class PagesToCheckCfgTests : InTempDirectory
    {
        [Fact]
        public void SavesAndLoadsThePageList()
        {
            PagesToCheckCfg saved = new PagesToCheckCfg();
            saved.htmlPages.AddRange(new[] { "http://localhost:8000/shop.html", "http://localhost:8000/other.html" });
            // Save and Load pair up on the same file name, so the list must come back unchanged.
            Assert.True(saved.Save());

            PagesToCheckCfg loaded = new PagesToCheckCfg();
            Assert.True(loaded.Load());
            Assert.Equal(saved.htmlPages, loaded.htmlPages);
        }

        [Fact]
        public void LoadWithoutTheFileKeepsTheList()
        {
            PagesToCheckCfg pages = new PagesToCheckCfg();
            pages.htmlPages.Add("http://localhost:8000/shop.html");

            // The fresh directory has no page file, so Load fails and the list set before the call
            // stays as it was.
            Assert.False(pages.Load());
            Assert.Equal(new[] { "http://localhost:8000/shop.html" }, pages.htmlPages);
        }
    }
}
