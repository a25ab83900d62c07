/*
 * Purchase history kept in two text files, one for paid purchases and one for delivered ones, each
 * in the folder its path provider names at the moment of access (so a token-based provider keeps
 * one history per user). One purchase a line, its fields escaped and separated by '|'.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using ValleRia.IO;
using Logger = ValleRia.Logging.Logger;

namespace ValleRia.AppStores
{
    /// <summary>
    /// File-based <see cref="IPurchaseHistoryStorage"/>.
    /// </summary>
    public class StandardPurchaseHistoryStorage : IPurchaseHistoryStorage
    {
        private const string kFileName = "purchases.txt";

        private readonly IPathProvider m_successfulPath;
        private readonly IPathProvider m_deliveredPath;

        public StandardPurchaseHistoryStorage(IPathProvider _successfulPath, IPathProvider _deliveredPath)
        {
            m_successfulPath = _successfulPath;
            m_deliveredPath = _deliveredPath;
        }

        #region IPurchaseHistoryStorage

        public void AddSuccessfulPurchase(PurchaseInfo _purchase)
        {
            Append(m_successfulPath, _purchase);
        }

        public void AddDeliveredPurchase(PurchaseInfo _purchase)
        {
            Append(m_deliveredPath, _purchase);
        }

        /// <summary>
        /// Each read goes back to the file and builds a new list, so callers may change the
        /// returned list without touching the stored history.
        /// </summary>
        public IList<PurchaseInfo> SuccessfulPurchases { get { return Read(m_successfulPath); } }

        public IList<PurchaseInfo> DeliveredPurchases { get { return Read(m_deliveredPath); } }

        #endregion

        #region Private Methods

        private static string GetFile(IPathProvider _path)
        {
            return Path.Combine(_path.Path, kFileName);
        }

        private static void Append(IPathProvider _path, PurchaseInfo _purchase)
        {
            string file = GetFile(_path);
            // The folder is created first because File.AppendAllText creates a missing file but
            // not a missing folder; CreateDirectory does nothing when the folder exists.
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // One purchase per line; nothing checks for duplicates, so recording the same purchase
            // twice stores two lines.
            File.AppendAllText(file, ToLine(_purchase) + "\n");
        }

        private static IList<PurchaseInfo> Read(IPathProvider _path)
        {
            List<PurchaseInfo> purchases = new List<PurchaseInfo>();
            string file = GetFile(_path);
            // A missing file means nothing recorded yet, so an empty list comes back instead of an
            // exception.
            if (!File.Exists(file))
            {
                return purchases;
            }

            foreach (string line in File.ReadAllLines(file))
            {
                if (line.Length == 0)
                {
                    continue;
                }
                // A line that fails to parse is logged and dropped, so one damaged line doesn't
                // lose the rest of the history.
                try
                {
                    purchases.Add(FromLine(line));
                }
                catch (Exception e)
                {
                    Logger.Error("StandardPurchaseHistoryStorage: skipping unreadable line in " + file + ": " + e.Message);
                }
            }
            return purchases;
        }

        private static string ToLine(PurchaseInfo _purchase)
        {
            Product product = _purchase.ProductObj;
            string[] fields = {
                product.ProductId,
                product.IsConsumable ? "1" : "0",
                product.Price.ToString(CultureInfo.InvariantCulture),
                product.LocalizedPrice,
                product.CurrencyCode,
                product.Receipt,
                _purchase.IsRestoredPurchase ? "1" : "0"
            };
            // Fields go in the fixed order FromLine expects: ID, consumable flag, price, localized
            // price, currency code, receipt, restored flag. Null becomes '~' and other values are
            // percent-escaped, so a '|' or line break inside a value can't split fields or lines;
            // e.g. consumable "gems" at 0.99 with nothing else known gives gems|1|0.99|~|~|~|0.
            return string.Join("|", Array.ConvertAll(fields, field => field == null ? "~" : Uri.EscapeDataString(field)));
        }

        private static PurchaseInfo FromLine(string _line)
        {
            // Reverses ToLine by position; a line with fewer than seven fields throws here, which
            // Read catches.
            string[] fields = Array.ConvertAll(_line.Split('|'), field => field == "~" ? null : Uri.UnescapeDataString(field));
            // The price is parsed with the invariant culture, matching how ToLine wrote it, so
            // "0.99" reads back the same on any device locale.
            Product product = new Product(fields[1] == "1", fields[0], float.Parse(fields[2], CultureInfo.InvariantCulture),
                                          fields[3], fields[4], fields[5]);
            return new PurchaseInfo(product, fields[6] == "1");
        }

        #endregion

        public override string ToString()
        {
            return string.Format("[StandardPurchaseHistoryStorage: successful={0}, delivered={1}]", m_successfulPath, m_deliveredPath);
        }
    }
}
