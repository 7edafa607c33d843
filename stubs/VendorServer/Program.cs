// Stand-in for the vendor's REST server: starts the service on the URL given, by default
// http://127.0.0.1:5080/, and runs until the process is stopped.
namespace VendorServer
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            var url = args.Length > 0 ? args[0] : "http://127.0.0.1:5080/";
            new VendorService().Start(url);
            Console.WriteLine($"vendor server stand-in listening on {url}");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
