using System;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// The game's bridge to the native web view, rating and purchase prompts (the native part is in
/// stubs/Plugins). This part keeps the news ticker: VeldaTro.UpdateTickerCacheFromRSS downloads an
/// RSS feed, FrontEnd.Update hands its text to ParseTickerXMLString, the main menu scrolls each
/// item's title and a tap opens the item's link.
/// </summary>
public partial class WebViewB
{
	static List<string> tickerTitles = new List<string>();
	static List<string> tickerDescriptions = new List<string>();
	static List<string> tickerURLs = new List<string>();

	/// <summary>
	/// One message per &lt;item&gt; of the feed: its title, description and link. An empty answer
	/// (offline, the download gives no text) leaves the ticker empty. Other text that is not XML
	/// throws (FrontEnd.Update catches it) and keeps the messages already held, so the pixel widths
	/// FrontEnd measured still match them.
	/// </summary>
	public static void ParseTickerXMLString(string xmlString)
	{
		XmlDocument document = new XmlDocument();
		if (!String.IsNullOrWhiteSpace(xmlString))
		{
			document.LoadXml(xmlString);
		}

		List<string> titles = new List<string>();
		List<string> descriptions = new List<string>();
		List<string> urls = new List<string>();
		foreach (XmlNode item in document.GetElementsByTagName("item"))
		{
			titles.Add(GetChildText(item, "title"));
			descriptions.Add(GetChildText(item, "description"));
			urls.Add(GetChildText(item, "link"));
		}

		tickerTitles = titles;
		tickerDescriptions = descriptions;
		tickerURLs = urls;
	}

	public static int GetTotalTickerMessages()
	{
		return tickerTitles.Count;
	}

	/// <summary>
	/// An index with no message gives "", as the main menu asks for the current message's URL
	/// when the ticker is tapped even when it is empty.
	/// </summary>
	public static string GetTickerTitle(int index)
	{
		return GetEntry(tickerTitles, index);
	}

	public static string GetTickerDescription(int index)
	{
		return GetEntry(tickerDescriptions, index);
	}

	public static string GetTickerURL(int index)
	{
		return GetEntry(tickerURLs, index);
	}

	static string GetEntry(List<string> entries, int index)
	{
		if (index < 0 || index >= entries.Count)
		{
			return "";
		}
		return entries[index];
	}

	static string GetChildText(XmlNode node, string name)
	{
		XmlNode child = node[name];
		if (child == null)
		{
			return "";
		}
		return child.InnerText.Trim();
	}
}
