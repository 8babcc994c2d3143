using Xunit;

public unsafe class MarshalUtilsTests
{
	[Fact]
	public void SecureStringsAndByteCopies()
	{
		// Null and empty both give null.
		Assert.Null(MarshalUtils.GetSecureString(null));
		Assert.Null(MarshalUtils.GetSecureString(""));
		Assert.Equal(3, MarshalUtils.GetSecureString("abc").Length);

		sbyte[] chars = { 65, -1, 0 };
		fixed (sbyte* p = chars)
			Assert.Equal(new byte[] { 65, 255 }, MarshalUtils.GetByteArrayFromUnmanagedCharArray(p, 2));
	}
}
