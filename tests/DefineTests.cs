using Xunit;

public class DefineTests
{
	[Fact]
	public void SearchOrgFindsByExactNameAndMissReturnsSelectMax()
	{
		Assert.Equal(Define.eOrg.E233, Define.SearchOrg("E233"));
		Assert.Equal(Define.eOrg.SelectMax, Define.SearchOrg("e233"));
		// the starters' names share slots, yet each slot's name is the train's own (data and bundles are named so)
		Assert.Equal("H2000", ((Define.eOrg)0).ToString());
		Assert.Equal("Yuri", Define.eOrg.Keikyu600.ToString());
		Assert.Equal(Define.eOrg.Yuri, Define.SearchOrg("Yuri"));
	}
}
