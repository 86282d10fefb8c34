/*
 * Immutable catalog entry for one product. The public constructor sets all twelve fields, and
 * every property except ToolEnabled returns one of them unchanged. ProductManager builds these
 * from XML and keys them by productId.
 */
using System;

namespace Solriro.Devices {
	[Serializable]
	public class Product {
        private int productId;
		private int categoryId;
        private int seriesId;
        private string name;
        private string description;
        private string imageKey;

        private string url;

        private String tools;
        private String firmwares;
        private string pins;
        private String manuals;
        private string gadgets;

		public Product(int productId, int categoryId, int seriesId, string name, string description, string imageKey,
			string url, string tools, String firmwares, string pins, String manuals, string gadgets) {
            this.productId = productId;
			this.categoryId = categoryId;
            this.seriesId = seriesId;
            this.name = name;
            this.description = description;
            this.imageKey = imageKey;
            this.url = url;
            this.tools = tools;
            this.firmwares = firmwares;
            this.pins = pins;
            this.manuals = manuals;
            this.gadgets = gadgets;
		}

		/// <summary>
		/// Lets code inside this class create an instance with every field left at its default.
		/// </summary>
		private Product() {}

        /// <summary>
        /// デバイスタイプを取得します。
        /// </summary>
        public int ProductId {
            get { return productId; }
        }

        // 制御読みかどうかの判断に使用する
        public int CategoryId {
            get { return categoryId; } 
        }

		public int SeriesId {
			get { return seriesId; }
		}

		public string Name {
            get { return name; }
        }

		public string Description {
			get { return description; }
		}

		public string ImageKey {
			get { return imageKey; }
		}

        /// <summary>
        /// The five database properties return the raw text of the matching constructor argument.
        /// </summary>
        public String ToolDatabase { 
            get {
				return tools;
            } 
        }
        public string FirmwareDatabase {
            get {
				return firmwares;
            }
        }
        public string PinDatabase {
            get {
				return pins;
            }
        }
        public string ManualDatabase {
            get {
				return manuals;
            }
        }
        public string GadgetDatabase {
            get {
				return gadgets;
            }
        }

		/// <summary>
		/// Always true, whatever the fields hold.
		/// </summary>
		public bool ToolEnabled { get { return true; } }
		public override string ToString() {
			// Category as hex right-aligned in 2 columns and series in 4: categoryId 1, seriesId
			// 0x20 and Name "X" give " 1(  20): X".
			return string.Format("{0,2:X}({1,4:X}): {2}", categoryId, seriesId, Name);
		}
	}
}
