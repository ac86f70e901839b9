// Stand-in for the Vectrosity line library: the game only names its namespace.
namespace Vectrosity {
	public static class VectorLine {}
}
