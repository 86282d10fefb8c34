/*
 * Serializable data-contract class with no members.
 */
using System;
using System.Runtime.Serialization;

namespace Solriro.Devices
{
	[Serializable]
	[DataContract]
    public class LeafStatus
	{
	}
}
