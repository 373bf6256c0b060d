namespace ALROLIO.Versioning.Editions {

	using Unity;

	/// <summary>
	/// Registers the System edition's strategy when the module catalog loads this assembly from the
	/// version folder.
	/// </summary>
	public class SystemVersionModule : VersionModuleBase<SystemVersionStrategy> {

		public SystemVersionModule(IUnityContainer container) : base(container) {
		}

	}

}
