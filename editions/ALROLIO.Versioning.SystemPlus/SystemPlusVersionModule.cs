namespace ALROLIO.Versioning.Editions {

	using Unity;

	/// <summary>
	/// Registers the SystemPlus edition's strategy when the module catalog loads this assembly from the
	/// version folder.
	/// </summary>
	public class SystemPlusVersionModule : VersionModuleBase<SystemPlusVersionStrategy> {

		public SystemPlusVersionModule(IUnityContainer container) : base(container) {
		}

	}

}
