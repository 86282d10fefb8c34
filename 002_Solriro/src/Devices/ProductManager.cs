/*
 * Lazily created single instance that loads a product table from the units XML stream into a
 * dictionary keyed by ProductId. Each static method creates the instance on first use, so that
 * call does the parsing, and any parse exception comes out of it. After an exception, instance
 * stays null and the next call tries again. Lookups return null or false when the stream was null
 * or the id is absent.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Globalization;

namespace Solriro.Devices {
	public class ProductManager {
        private static ProductManager instance;
        private Dictionary<int, Product> products;

        private ProductManager() {
            products = new Dictionary<int, Product>();

            // Product Informationを読む
			Stream xmlUnits = SolriroResource.GetUnitsXmlStream();
			// A null stream leaves the dictionary empty rather than throwing.
			if(xmlUnits == null) return;
			XmlDocument xUnitInfo = new XmlDocument();
            xUnitInfo.Load(xmlUnits);

			// とりまカテゴリは無視
			foreach(XmlNode xCat in xUnitInfo["Top"]["Categories"].ChildNodes) {
				// The category and series loops parse each entry, with ids read as hex ("1A" gives
				// 26), but keep nothing; a missing element or attribute still throws there.
				var uid = int.Parse(xCat.Attributes["Id"].InnerText, NumberStyles.HexNumber);
				string  name = xCat["Name"].InnerText;
				string description = xCat["Description"].InnerText;
                string imageKey = xCat["ImageKey"].InnerText;
            }

			// とりまシリーズは無視
			foreach(XmlNode xSeries in xUnitInfo["Top"]["Series"].ChildNodes) {
				var uid = int.Parse(xSeries.Attributes["Id"].InnerText, NumberStyles.HexNumber);
				string name = xSeries["Name"].InnerText;
				string description = xSeries["Description"].InnerText;
                string imageKey = xSeries["ImageKey"].InnerText;
            }


			// CategoryIdとSeriesIdがなぜか必要になる
            XmlNode xProducts = xUnitInfo["Top"]["Products"];
            // Each child node needs the ProductId attribute and all eleven child elements, or
            // InnerText is read on null and throws.
            foreach (XmlNode xProd in xProducts.ChildNodes) {
                int productId = int.Parse(xProd.Attributes["ProductId"].InnerText, NumberStyles.HexNumber);
                int categoryId = int.Parse(xProd["CategoryId"].InnerText, NumberStyles.HexNumber);
                int seriesId = int.Parse(xProd["SeriesId"].InnerText, NumberStyles.HexNumber);
                string name = xProd["Name"].InnerText;
                string description = xProd["Description"].InnerText;
                string image = xProd["Image"].InnerText;
                string url = xProd["Url"].InnerText;
                string tools = xProd["Tools"].InnerText;
                string firmwares = xProd["Firmwares"].InnerText;
                string pins = xProd["Pins"].InnerText;
                string manuals = xProd["Manuals"].InnerText;
                string gadgets = xProd["Gadgets"].InnerText;
				var prod = new Product(productId, categoryId, seriesId, name, description, image,
					url, tools, firmwares, pins, manuals, gadgets);
                // Dictionary.Add throws on a repeated ProductId, which stops the whole load.
                products.Add(productId, prod);
            }
        }

		public static Product GetProductFrom(int productId) {
            if (instance == null) {
                instance = new ProductManager();
            }

            Product prod = null;

            if(instance.products.Count > 0)
				instance.products.TryGetValue(productId, out prod);
			return prod;
		}

        /// <summary>
        /// Same lookup as ContainsUid: the code is used directly as a ProductId key.
        /// </summary>
        public static bool ContainsWdCode(int wdCode) {
            if (instance == null) {
                instance = new ProductManager();
            }
            return ProductManager.ContainsUid(wdCode);
		}

		public static bool ContainsUid(int uid) {
            if (instance == null) {
                instance = new ProductManager();
            }
            return instance.products.ContainsKey(uid);
        }
	}
}
