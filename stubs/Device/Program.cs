// Device stand-in: the program's start here. It starts the app on the device with the device's
// settings (env DEVICE_DATA_DIR, DEVICE_CULTURE; service addresses from the app's settings, env
// PRINCESTARS_ServiceAddresses), starts the news service stand-in when nothing answers at the first
// service address, shows the page named by the first argument when one is given (MainPage) unless
// the start-up check stopped the start, then reads touch commands from standard input and prints
// the screen after each.
extern alias newsservice;
using System.Net.Sockets;
using PrinceStars;

namespace Device
{
    public static class Program
    {
        public static async Task<int> Main(string[] args)
        {
            string dataDir = Environment.GetEnvironmentVariable("DEVICE_DATA_DIR");
            string[] addresses = PrinceStarsSettings.ServiceAddresses;

            Microsoft.AspNetCore.Builder.WebApplication server = null;
            if (addresses.Length > 0 && !Answers(new Uri(addresses[0])))
            {
                // The service's log would mix with the text screen; warnings and errors still show.
                Environment.SetEnvironmentVariable("Logging__LogLevel__Default",
                    Environment.GetEnvironmentVariable("Logging__LogLevel__Default") ?? "Warning");
                string urls = Environment.GetEnvironmentVariable("NEWSSERVICE_URLS");
                string data = Environment.GetEnvironmentVariable("NEWSSERVICE_DATA");
                server = newsservice::NewsService.NewsServer.Build(
                    string.IsNullOrEmpty(urls) ? addresses : urls.Split(';', StringSplitOptions.RemoveEmptyEntries),
                    string.IsNullOrEmpty(data) ? Path.Combine(AppContext.BaseDirectory, "data") : data);
                await server.StartAsync();
                Console.WriteLine($"news service started on {string.Join(", ", server.Urls)}");
            }

            using (var device = PhoneDevice.Start(new DeviceOptions
            {
                DataDir = string.IsNullOrEmpty(dataDir) ? Path.Combine(AppContext.BaseDirectory, "device") : dataDir,
                Culture = Environment.GetEnvironmentVariable("DEVICE_CULTURE"),
                Echo = true
            }))
            {
                if (args.Length > 0 && !device.ShowPage(args[0]))
                {
                    Console.WriteLine($"{args[0]} not shown: the app's start-up check stopped the start");
                }
                Console.WriteLine("type help for the commands");
                Console.Write(device.Screen());
                string line;
                while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
                {
                    if (line.Trim().Length == 0)
                    {
                        continue;
                    }
                    Console.WriteLine("> " + line.Trim());
                    try
                    {
                        Console.Write(device.Send(line));
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine("ERROR " + e);
                    }
                }
            }
            if (server != null)
            {
                await server.StopAsync();
            }
            return 0;
        }

        static bool Answers(Uri address)
        {
            try
            {
                using var client = new TcpClient();
                return client.ConnectAsync(address.Host, address.Port).Wait(1000) && client.Connected;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
