// The phone's start: dotnet run --project stubs/Emulator -- [--light] [--contacts FILE]; then one command a line.
using System;
using WindowsPhone;

namespace Emulator
{
    static class Program
    {
        static void Main(string[] args)
        {
            int contacts = Array.IndexOf(args, "--contacts");
            Phone.ShowLine = line => Console.WriteLine("phone: " + line);
            Phone.Ask = question =>
            {
                Console.WriteLine("phone asks: " + question);
                string answer = Console.ReadLine();
                Console.WriteLine("> " + answer);
                return answer;
            };
            var phone = new EmulatedPhone(Array.IndexOf(args, "--light") >= 0, contacts >= 0 ? args[contacts + 1] : null);
            string line;
            while (!Phone.Closed)
            {
                Console.Write(phone.Screen());
                if ((line = Console.ReadLine()) == null)
                    break;
                Console.WriteLine("> " + line);
                string refused = phone.Do(line);
                if (refused != null)
                    Console.WriteLine("! " + refused);
            }
            phone.Close();
        }
    }
}
