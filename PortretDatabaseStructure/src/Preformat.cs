/*
 * Values stored in a PStringWithSizeAttribute's PreformatList.
 */
namespace PortretDatabaseStructure {
	public enum Preformat {
		LTrim,
		RTrim,
		Upper,
		Lower
	}
}
