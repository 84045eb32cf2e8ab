/*
 * Checks TeldatiaHttpHelper against local and file URLs. POST keeps only the first value given for
 * a field, and the query string's field order may vary. Send followed by polling isDone yields
 * text, a texture or raw bytes. GET reads name=value lines from a reply, and an unknown server
 * command ends with empty text.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class HttpHelperTests
{
	[Fact]
	public void Post_SendsTheFirstValueOfEachField_AndReadsTheReply()
	{
		Scene.Load("UIButtons");
		TeldatiaHttpHelper l_Helper = new TeldatiaHttpHelper("http://localhost/lps/CountryID");
		l_Helper.POST("lps_id", "7");
		l_Helper.POST("lps_id", "8");
		l_Helper.POST("country", "x");
		string l_Query = l_Helper.GetPostString();
		// Both field orders are accepted, but each must drop the second lps_id value 8, and every
		// pair ends with '&'.
		Assert.True(l_Query == "?lps_id=7&country=x&" || l_Query == "?country=x&lps_id=7&", l_Query);
		l_Helper.Send();
		Assert.True(Host.Until(() => l_Helper.isDone, 5));
		Assert.Contains("\"country_id\": \"158\"", l_Helper.text);
		Assert.Contains("lps_id=7", Scene.Requests("/lps/CountryID")[0]);
		Assert.DoesNotContain("lps_id=8", Scene.Requests("/lps/CountryID")[0]);

		TeldatiaHttpHelper l_Image = new TeldatiaHttpHelper("http://localhost/joy/2.png");
		l_Image.Send();
		Assert.True(Host.Until(() => l_Image.isDone, 5));
		Assert.Equal(96, l_Image.texture.width);
		// The byte count must equal the length of the served file in the test data folder.
		Assert.Equal(l_Image.bytes.Length, new FileInfo(Path.Combine(System.AppContext.BaseDirectory, "data/joy/2.png")).Length);

		TeldatiaHttpHelper l_Missing = new TeldatiaHttpHelper("http://localhost/lps/NoSuchCommand");
		l_Missing.Send();
		Assert.True(Host.Until(() => l_Missing.isDone, 5));
		Assert.Equal(string.Empty, l_Missing.text);
	}

	[Fact]
	public void Get_ReadsAValueOfANameValueReplyWithoutItsNewline_AndEmptyForAnAbsentName()
	{
		Scene.Load("UIButtons");
		string l_File = Path.Combine(Application.persistentDataPath, "reply.txt");
		// The last pair has no trailing newline, so "version" checks that a line's newline is
		// stripped and "host" checks reading up to the end of the text.
		File.WriteAllText(l_File, "version=12\nhost=localhost");
		TeldatiaHttpHelper l_Helper = new TeldatiaHttpHelper("file:///" + l_File);
		l_Helper.Send();
		Assert.True(Host.Until(() => l_Helper.isDone, 5));
		Assert.Equal("12", l_Helper.GET("version"));
		Assert.Equal("localhost", l_Helper.GET("host"));
		// A name absent from the reply gives the empty string, not null.
		Assert.Equal(string.Empty, l_Helper.GET("port"));
	}
}
