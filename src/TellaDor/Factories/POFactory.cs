/*
 * Creates objects through the Zenject container from type names, caching each name's resolved Type
 * so Type.GetType runs once per name.
 */
using System;
using System.Collections.Generic;
using Zenject;

namespace TellaDor.Factories
{
	public class POFactory : IPOFactory, IDisposable
	{
		DiContainer Container;

		private Dictionary<string, Type> cache;

		public POFactory(DiContainer container)
		{
			Container = container;
			cache = new Dictionary<string, Type>();
		}
 

		public T Instantiate<T>(string type)
		{
			Type t = null;

			if (cache.ContainsKey(type))
				t = cache[type];
			else
			{
				t = Type.GetType(type);
				cache[type] = t;
			}

			return (T) Container.Instantiate(t);
		}

		public void Dispose()
		{
			cache.Clear();
			// After Dispose the cache is null, so Instantiate must not be called again.
			cache = null;
		}
	}
}
