/*
 * Tests ManagerBase.Sort: lower priority sorts first, and a null on either side compares as 0. The
 * assembly attribute stops xUnit from running tests in parallel, since the stub engine's state is
 * static.
 */
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ManagerBaseTests {

	class Manager : ManagerBase {
		public override void Init() { }
	}

	static Manager WithPriority(int priority) {
		Manager manager = new GameObject("Manager").AddComponent<Manager>();
		manager.m_initializationPriority = priority;
		return manager;
	}

	[Fact]
	public void SortIsAscendingByPriorityAndNullComparesEqual() {
		Manager first = WithPriority(1), second = WithPriority(5);
		Assert.True(ManagerBase.Sort(first, second) < 0);
		Assert.True(ManagerBase.Sort(second, first) > 0);
		Assert.Equal(0, ManagerBase.Sort(null, second));
		Assert.Equal(0, ManagerBase.Sort(first, null));
	}
}
