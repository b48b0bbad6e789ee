namespace DBS
{
	public partial class PacketDecoder
	{
		// the next free field number, kept in the first four bytes of the fields table
		public void SetNextFreeDisplay(int next)
		{
			NextFreeField = next;
			SaveNextFreeField();
		}
	}
}
