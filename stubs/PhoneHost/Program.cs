// Runs BeARich in the phone stand-in: the screen after start and after each command typed, one a line.
using PhoneHost;

var phone = Phone.Start(Phone.DefaultDataFolder);
Console.Write(phone.Screen());
while (Console.ReadLine() is string command && command.Trim() != "quit")
{
	phone.Run(command.Trim());
	Console.Write(phone.Screen());
}
