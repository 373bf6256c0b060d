/*
 * Prism module that, on Initialize, maps IVersionStrategy to its TVersionStrategy type argument in
 * the shared Unity container, and throws if a strategy mapping already exists.
 */
namespace ALROLIO.Versioning {

	using Unity;
	using Microsoft.Practices.Prism.Modularity;

	public class VersionModuleBase<TVersionStrategy> : IModule where TVersionStrategy : IVersionStrategy {

		public VersionModuleBase(IUnityContainer container) {
			Container = container;
		}

		public void Initialize() {
			// A second versioning module fails here instead of overwriting the earlier mapping.
			if(Container.IsRegistered<IVersionStrategy>()) {
				throw new global::System.InvalidOperationException(@"You should not register more than one VersionModule implementation in the unity container; only the last one may be instantiated");
			}
			Container.RegisterType<IVersionStrategy, TVersionStrategy>();
		}

		public IUnityContainer Container { get; private set; }

	}

}
