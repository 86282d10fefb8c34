/*
 * Holds a read-only description of a category: numeric id, name, description and image key, all
 * set once in the constructor.
 */
namespace Solriro.Devices
{
    using System;
    
    [Serializable]
    public class Category
    {
        public Category(int id, String name, String description, String imageKey)
        {
            Id = id;
            Name = name;
            Description = description;
            ImageKey = imageKey;
        }



        public int Id { get; protected set; }
        public String Name { get; protected set; }

        public String Description { get; protected set; }

        public override string ToString()
        {
            // Formats the id as at least two upper-case hex digits, so id 10 with name "Pump"
            // prints "ID:0A name:Pump".
            return "ID:" + Id.ToString("X2") + " name:" + Name;
        }

        public String ImageKey { get; protected set; } 
    }

}
