/*
 * Serializable group identifier; its one member, the static Empty property, can be set only inside
 * this class.
 */
using System;
using System.Runtime.Serialization;

namespace Solriro.Devices
{
	[Serializable]
	[DataContract]
    public class GroupId
	{
        public static GroupId Empty { get; private set; }

    }
}
