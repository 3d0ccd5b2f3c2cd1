/*
 * Checks, through IOffersConfigurationProvider, that the static provider's JSON strings hold
 * together. Moments and offers must give their data, and unknown ones must give an empty string or
 * a KeyNotFoundException. The pool must hold 24 distinct ids, and ids used across moments, the
 * pool, price flows and tiers must resolve. Every test reads strings through Parse, and pool ids
 * through PoolIds.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Xunit;
/// <summary>
/// Reads the configuration the way the game's offer system does: through
/// IOffersConfigurationProvider on a StaticOffersConfigurationProvider.
/// </summary>
public class StaticOffersConfigurationProviderTests
{
	/// <summary>
	/// Each listed moment must give non-empty JSON: the test that walks them parses the result, and
	/// JsonDocument.Parse throws on an empty string.
	/// </summary>
	private static readonly string[] Moments =
	{
		"AlmostOutOfCoins", "BuyCoins", "DoublerLost", "GiftCoins", "LevelUnlocked", "MegaWin", "MoreGames",
		"OutOfCoinsSpin", "QuitApplication", "ReturnToLobby", "SuccessfulPurchase", "UltraWin", "Unpause"
	};
	private readonly IOffersConfigurationProvider provider = new StaticOffersConfigurationProvider();
	private static JsonElement Parse(string json)
	{
		return JsonDocument.Parse(json).RootElement;
	}
	private List<string> PoolIds()
	{
		// Expects the pool to be a JSON array of strings; duplicates are kept, so callers needing
		// distinct ids must apply Distinct themselves.
		return Parse(this.provider.GetOffersPool()).EnumerateArray().Select(id => id.GetString()).ToList();
	}
	[Fact]
	public void MomentGivesItsScenariosAndCategoriesAndUnknownMomentGivesEmpty()
	{
		JsonElement moment = Parse(this.provider.GetOD_LC("SuccessfulPurchase"));
		// Scenario and category variants are arrays of arrays, so [0][0] is the first id of the
		// first group.
		Assert.Equal("monetization", moment.GetProperty("scenarios").GetProperty("on_purchase_default")[0][0].GetString());
		Assert.Equal("double_your_purchase", moment.GetProperty("offersCategories").GetProperty("monetization").GetProperty("default")[0][0].GetString());
		Assert.Equal(string.Empty, this.provider.GetOD_LC("NoSuchMoment"));
	}
	[Fact]
	public void OfferGivesItsDataAndUnknownOfferThrows()
	{
		JsonElement offer = Parse(this.provider.GetOfferData("double_your_purchase"));
		Assert.Equal("special", offer.GetProperty("category").GetString());
		Assert.Equal("500", offer.GetProperty("time").GetString());
		Assert.Equal("*", Parse(this.provider.GetOfferData("extra_coins_prince")).GetProperty("country").GetString());
		Assert.Throws<KeyNotFoundException>(() => this.provider.GetOfferData("no_such_offer"));
	}
	[Fact]
	public void PoolListsTwentyFourDistinctOfferIds()
	{
		// Only distinct ids are counted, so a repeated id in the pool would not change this count.
		Assert.Equal(24, this.PoolIds().Distinct().Count());
	}
	[Fact]
	public void PriceDataGivesFlowsTiersAndLocalizations()
	{
		Assert.Equal(2, Parse(this.provider.GetPriceFlows()).GetProperty("flows").EnumerateObject().Count());
		Assert.Equal(26, Parse(this.provider.GetTiersConfig()).GetProperty("items").EnumerateObject().Count());
		// Localizations map a locale key to an integer; here "ru-ru" must hold -1.
		Assert.Equal(-1, Parse(this.provider.GetPriceLocalizations()).GetProperty("localizations").GetProperty("ru-ru").GetInt32());
	}
	[Fact]
	public void UnsuppliedConfigurationIsEmpty()
	{
		Assert.Equal(string.Empty, this.provider.GetScenariosConfig());
		Assert.Equal(string.Empty, this.provider.GetOffersConfig());
		Assert.Equal(string.Empty, this.provider.GetLocale());
	}
	[Fact]
	public void EveryOfferIdInThePoolAndInEveryMomentResolves()
	{
		List<string> ids = this.PoolIds();
		foreach (string location in Moments)
		{
			JsonElement categories = Parse(this.provider.GetOD_LC(location)).GetProperty("offersCategories");
			// Flattens the path category → variant → group array → id, e.g.
			// offersCategories.monetization.default[0][0] gives "double_your_purchase".
			ids.AddRange(categories.EnumerateObject()
				.SelectMany(category => category.Value.EnumerateObject())
				.SelectMany(variant => variant.Value.EnumerateArray())
				.SelectMany(group => group.EnumerateArray())
				.Select(id => id.GetString()));
		}
		foreach (string id in ids)
		{
			// An id with no offer data throws KeyNotFoundException and fails the test, rather than
			// failing this assertion.
			Assert.Equal(JsonValueKind.Object, Parse(this.provider.GetOfferData(id)).ValueKind);
		}
	}
	[Fact]
	public void EveryFlowAndProductNamesAKnownTier()
	{
		JsonElement tiers = Parse(this.provider.GetTiersConfig()).GetProperty("items");
		// Tier ids are gathered from each flow's firstOffer and each pool offer's product ids, and
		// every one must be a key under items.
		List<string> tierIds = Parse(this.provider.GetPriceFlows()).GetProperty("flows").EnumerateObject()
			.Select(flow => flow.Value.GetProperty("firstOffer").GetString()).ToList();
		foreach (JsonElement offer in this.PoolIds().Select(id => Parse(this.provider.GetOfferData(id))))
		{
			if (offer.TryGetProperty("products", out JsonElement products))
			{
				tierIds.AddRange(products.EnumerateArray().Select(product => product.GetProperty("id").GetString()));
			}
		}
		// Passing the tier id as the message names the id that failed.
		Assert.All(tierIds, tier => Assert.True(tiers.TryGetProperty(tier, out _), tier));
	}
	[Fact]
	public void EveryOfferWithProductsHasOneBuyCoinsActionEach()
	{
		foreach (string id in this.PoolIds())
		{
			JsonElement offer = Parse(this.provider.GetOfferData(id));
			if (offer.TryGetProperty("products", out JsonElement products))
			{
				// Offers without products are skipped. Otherwise each offer needs exactly as many
				// "BuyCoins" actions as it has products.
				int buyCoins = offer.GetProperty("ui_data").GetProperty("actionsData").EnumerateArray()
					.Count(action => action.GetProperty("name").GetString() == "BuyCoins");
				Assert.Equal(products.GetArrayLength(), buyCoins);
			}
		}
	}
}
