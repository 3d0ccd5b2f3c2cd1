using System;
using System.Collections.Generic;
// Prints a game moment's configuration, the given offers and the price data:
// dotnet run --project example -- <moment> [offerId ...]
IOffersConfigurationProvider provider = new StaticOffersConfigurationProvider();
string moment = provider.GetOD_LC(args[0]);
Console.WriteLine(moment.Length > 0 ? moment : "moment " + args[0] + " has no configuration");
for (int i = 1; i < args.Length; i++)
{
	try
	{
		Console.WriteLine(provider.GetOfferData(args[i]));
	}
	catch (KeyNotFoundException)
	{
		Console.WriteLine("offer " + args[i] + " is unknown");
	}
}
Console.WriteLine(provider.GetOffersPool());
Console.WriteLine(provider.GetPriceFlows());
Console.WriteLine(provider.GetTiersConfig());
Console.WriteLine(provider.GetPriceLocalizations());
