/*
 * Checks that texts follow the LANG value Phone sets, and that a key with no entry comes back
 * unchanged.
 */
using Xunit;

public class LocalizationTests
{
	[Fact]
	public void TextsFollowTheSystemLanguageAndUnknownKeysComeBack()
	{
		using (new Phone(start: false))
		{
			Assert.Equal("YOU WON", LocalizationText.GetText("YOU_WON"));
			Assert.Equal("Quick Shot", LocalizationText.GetText("Quick Shot"));
		}
		using (new Phone("it_IT.UTF-8", start: false))
			Assert.Equal("HAI VINTO", LocalizationText.GetText("YOU_WON"));
	}
}
