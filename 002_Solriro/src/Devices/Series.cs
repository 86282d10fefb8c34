/*
 * Serializable series record whose properties are set by the constructor or subclasses; ToString
 * writes the id as four hex digits, so id 32 gives "ID:0020 name:X".
 */
using System;

namespace Solriro.Devices {
	[Serializable]
	public class Series {
		public int Id { get; protected set; }
		public string Name { get; protected set; }
		public string Description { get; protected set; }
		public string ImageKey { get; protected set; }
		public Series(int id, string name, string description, string imageKey) {
			Id = id;
			Name = name;
			Description = description;
			ImageKey = imageKey;
		}
		public override string ToString() {
			return "ID:" + Id.ToString("X4") + " name:" + Name;
		}
	}
}
