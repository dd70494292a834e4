/*
 * Checks how CIniFile reads sections and keys: the first duplicate key wins, a value is cut at its
 * next '=', and a missing key or section yields an empty string. It also turns off parallel runs
 * for the whole assembly, since the tests share static engine and game state.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class IniFileTests
{
	[Fact]
	public void ReadsValuesBySectionAndKey()
	{
		CIniFile ini = new CIniFile(new TextAsset("[EN]\nT1=Energy\nT2=a=b\nT1=Again\n[SP]\nT1=Energía\n"));

		Assert.Equal("Energy", ini.ReadIni("EN", "T1"));
		Assert.Equal("Energía", ini.ReadIni("SP", "T1"));
		Assert.Equal("a", ini.ReadIni("EN", "T2"));
		Assert.Equal(string.Empty, ini.ReadIni("EN", "T9"));
		Assert.Equal(string.Empty, ini.ReadIni("FR", "T1"));
	}
}
