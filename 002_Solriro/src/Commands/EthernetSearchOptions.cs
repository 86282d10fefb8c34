namespace Solriro.Commands
{
    using System.Collections.Generic;
    using System.Net;
    using System.Net.Sockets;

    public class EthernetSearchOptions
    {
        public EthernetSearchOptions()
        {
            LocalIp = "0.0.0.0";
            UseConfigWDSearch = true;
            UseSolriroSearch = true;
        }

        public string LocalIp { get; set; }
        public bool UseConfigWDSearch { get; set; }
        public bool UseSolriroSearch { get; set; }

        public static List<string> GetVaildIp()
        {
            IPHostEntry host = null;
            try
            {
                // A DNS failure is swallowed, and the method then returns an empty list.
                host = Dns.GetHostEntry(Dns.GetHostName());
            }
            catch
            {
                host = null;
            }

            List<string> strIps = new List<string>();
            if (null != host)
            {
                foreach (IPAddress ip in host.AddressList)
                {
                    // IPv6 and loopback addresses are skipped, so only IPv4 strings are returned.
                    if ((!IPAddress.IsLoopback(ip)) &&
                        (AddressFamily.InterNetwork == ip.AddressFamily))
                    {
                        strIps.Add(ip.ToString());
                    }
                }
            }
            return strIps;
        }
        
    }
}
