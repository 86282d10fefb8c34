/*
 * Declares an options type for USB device search that carries no settings.
 */
namespace Solriro.Commands
{
    public class UsbSearchOptions
	{
		public UsbSearchOptions()
		{
            
		}

	}
}
