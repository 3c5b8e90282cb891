/*
 * Checks BigCalNum without starting a game: parsing and printing with unit suffixes, comparison,
 * arithmetic, conversion to integers and digitsCheck.
 */
using Xunit;

/// バッジなどの大きな数 (BigCalNum) の規則: 読み書き、比較、四則、桁の調整
public class BigCalNumTests
{
	[Fact]
	public void ParsesFormatsComparesAndCalculates()
	{
		Assert.Equal("1.50k", BigCalNum.ConvertString(new BigCalNum("1.50k")));
		Assert.Equal("20.00T", BigCalNum.ConvertString(new BigCalNum("20.00T")));
		Assert.Equal("1.00aa", BigCalNum.ConvertString(new BigCalNum("1.00aa")));
		Assert.Equal("999", BigCalNum.ConvertString(new BigCalNum(999, 0)));
		// 12345 prints as 12.35k: above 999 the value moves to the next unit with two decimals,
		// rounded.
		Assert.Equal("12.35k", BigCalNum.ConvertString(new BigCalNum(12345, 0)));

		Assert.True(new BigCalNum("1.00M") > new BigCalNum("999.00k"));
		Assert.True(new BigCalNum("2.00k") == new BigCalNum(2000, 0));
		Assert.True(new BigCalNum("1.00aa") >= new BigCalNum("999.00T"));

		Assert.Equal("2.50k", BigCalNum.ConvertString(new BigCalNum("1.50k") + new BigCalNum("1.00k")));
		Assert.Equal("500", BigCalNum.ConvertString(new BigCalNum("1.50k") - new BigCalNum("1.00k")));
		// 1,500 × 2,000 = 3,000,000, so the k unit becomes M.
		Assert.Equal("3.00M", BigCalNum.ConvertString(new BigCalNum("1.50k") * new BigCalNum("2.00k")));
		Assert.Equal("750", BigCalNum.ConvertString(new BigCalNum("1.50k") / new BigCalNum(2, 0)));
		Assert.Equal("3.00k", BigCalNum.ConvertString(new BigCalNum("1.50k") * 2f));

		// 小数のある仮数は桁を掛けてから整数に、負の数も単位を読む、null とも比べられる
		Assert.Equal(1500L, BigCalNum.ConvertLong("1.50k"));
		Assert.Equal(1500UL, BigCalNum.ConvertULong("1.50k"));
		Assert.Equal("-1.50k", BigCalNum.ConvertString(new BigCalNum("-1.50k")));
		Assert.False(new BigCalNum(1, 0) == null);
		Assert.True(new BigCalNum(1, 0) != null);

		// digitsCheck turns 123456 × 10^0 into 1234.56 × 10^2, so cnt counts powers of ten; num is
		// compared to 6 decimal places.
		BigCalNum d = BigCalNum.digitsCheck(new BigCalNum(123456, 0));
		Assert.Equal(1234.56, d.num, 6);
		Assert.Equal(2, d.cnt);
	}
}
