/// <summary>
/// The offer configuration that the game's offer system reads. Every value is a JSON string,
/// and an empty string means "not supplied".
/// </summary>
public interface IOffersConfigurationProvider
{
	string GetOD_LC(string location);
	string GetScenariosConfig();
	string GetOffersConfig();
	string GetPriceFlows();
	string GetTiersConfig();
	string GetPriceLocalizations();
	string GetLocale();
	string GetOffersPool();
	string GetOfferData(string offerId);
}
