// The start: loads Home, then reads one typed command a line and prints what the screen holds after each.
using System;

public static class Program
{
    public static int Main(string[] args)
    {
        var host = new GameHost();
        host.Start();
        Console.WriteLine(host.Show());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            bool going;
            try
            {
                going = host.Run(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
                going = true;
            }
            if (!going)
            {
                break;
            }
            Console.WriteLine(host.Show());
        }
        host.Stop();
        return 0;
    }
}
