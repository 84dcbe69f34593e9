using Xunit;

public class DefineTests
{
	[Fact]
	public void SearchOrgFindsByExactNameAndMissReturnsSelectMax()
	{
		Assert.Equal(Define.eOrg.E233, Define.SearchOrg("E233"));
		Assert.Equal(Define.eOrg.SelectMax, Define.SearchOrg("e233"));
	}
}
