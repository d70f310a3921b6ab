/*
 * Keeps the list of page URLs to check in pagesToCheck.cfg in the working directory, one URL per
 * line; Load replaces the list from the file and Save writes it back, each showing any error in a
 * message box and returning false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;

namespace WebCheck
{
    public class PagesToCheckCfg
    {
        public List<string> htmlPages;
        private string cfgFile;

        public PagesToCheckCfg()
        {
            cfgFile = "pagesToCheck.cfg";
            htmlPages = new List<string>();
        }

        public bool Save()
        {
            try
            {
                // Overwrites the file with the current list in order.
                using (StreamWriter writer = new StreamWriter(cfgFile))
                {
                    foreach (string line in htmlPages)
                    {
                        writer.WriteLine(line);
                    }
                    writer.Flush();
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
            try
            {
                using (StreamReader reader = new StreamReader(cfgFile))
                {
                    // The list is cleared only after the file has opened, so a missing file leaves
                    // the earlier contents; empty lines are kept as entries.
                    htmlPages.Clear();
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        htmlPages.Add(line);
                    }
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
