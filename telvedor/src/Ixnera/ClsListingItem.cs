/*
 * Holds one listing entry; its display text doubles as its string form.
 */
namespace telvedor.Ixnera {
	public class ClsListingItem {
		public long Nr;
		public string Text { get; set; }
		public string Comment { get; set; }

		public override string ToString() {return Text;}
    }
}
