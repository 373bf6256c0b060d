namespace ALROLIO.Versioning.Editions {

	using Unity;

	/// <summary>
	/// Registers the Light edition's strategy when the module catalog loads this assembly from the
	/// version folder.
	/// </summary>
	public class LightVersionModule : VersionModuleBase<LightVersionStrategy> {

		public LightVersionModule(IUnityContainer container) : base(container) {
		}

	}

}
