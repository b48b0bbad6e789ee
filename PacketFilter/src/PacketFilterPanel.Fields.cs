namespace PacketFilter
{
    public partial class PacketFilterPanel
    {
        private protocoltree.ProtocolTreeControl protocolTree1;
        private filteritemform.FilterItemControl filteritemform1;
        private filteritemform.FilterItemControl filteritemform2;
        private filteritemform.FilterItemControl filteritemform3;
        private filteritemform.FilterItemControl filteritemform4;
        private filteritemform.FilterItemControl filteritemform5;
        private filteritemform.FilterItemControl filteritemform6;
        private filteritemform.FilterItemControl filteritemform7;
        private filteritemform.FilterItemControl filteritemform8;
        private filteritemform.FilterItemControl filteritemform9;
        private filteritemform.FilterItemControl filteritemform10;
        private filteritemform.FilterItemControl filteritemform11;
        private filteritemform.FilterItemControl filteritemform12;
        private filteritemform.FilterItemControl filteritemform13;
        private filteritemform.FilterItemControl filteritemform14;
        private filteritemform.FilterItemControl filteritemform15;
        private filteritemform.FilterItemControl filteritemform16;
        private filteritemform.FilterItemControl[] filterItems;
    }
}
