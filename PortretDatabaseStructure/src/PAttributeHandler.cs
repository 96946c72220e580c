/*
 * Visitor contract with one overload per attribute kind. Each PAttribute subclass's InvokeHandler
 * calls the overload for its own type, so implementations get the concrete attribute without
 * casting.
 */
namespace PortretDatabaseStructure {
	#region PAttributeHandler

	public interface PAttributeHandler {
		void HandleAttribute(PStringAttribute attribute);
		void HandleAttribute(PStringWithSizeAttribute attribute);
		void HandleAttribute(PDictionaryAttribute attribute);
		void HandleAttribute(PNumberAttribute attribute);
		void HandleAttribute(PDateAttribute attribute);
		void HandleAttribute(PTimeAttribute attribute);
		void HandleAttribute(PImageAttribute attribute);
		void HandleAttribute(PFileAttribute attribute);
		void HandleAttribute(PGabyAttribute attribute);
	}

	#endregion
}
