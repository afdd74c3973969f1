namespace EvreTix.Model
{
    public class M_MultiNode
    {
        public int N_ItemID { get; set; }
    }
}
