/*
 * A mutable holder that pairs a Multicast instance with an integer index; neither property checks
 * or changes its value.
 */
namespace QuavaRo
{
    class MulticastPaket
    {
        private Multicast _Multicast;
        private int _Index;


        public Multicast MulticastObject
        {
            get { return _Multicast; }
            set { _Multicast = value; }
        }

        public int Index
        {
            get { return _Index; }
            set { _Index = value; }
        }
    }
}
