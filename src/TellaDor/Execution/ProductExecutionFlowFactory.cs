/*
 * Factory whose constructor receives a dependency container and configuration without storing
 * either.
 */
using Zenject;
using TellaDor.Configuration;

namespace TellaDor.Execution
{
	public class ProductExecutionFlowFactory
	{
		public ProductExecutionFlowFactory(DiContainer _container, IConfiguration configuration)
		{
		}

		public void InstantiateExecutionFSM()
		{

		}
	 
	}
}
