// Stands in for PathologicalGames' PoolManager: the spawn pools by name (global, as most callers name it without the namespace).
using PathologicalGames;

public static class PoolManager
{
	public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
}
