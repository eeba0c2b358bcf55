// Stands in for PathologicalGames' SpawnPoolsDict: pools by name, a pool made on the first use of its name.
using System.Collections.Generic;

namespace PathologicalGames
{
	public class SpawnPoolsDict
	{
		readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

		public SpawnPool this[string poolName]
		{
			get
			{
				SpawnPool pool;
				if (!pools.TryGetValue(poolName, out pool))
				{
					pool = new SpawnPool(poolName);
					pools.Add(poolName, pool);
				}
				return pool;
			}
		}
	}
}
