/*
 * Bundles a proxy slot with a list of CombineInstance entries and a list of slots.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DragonBones
{
	public struct CombineMeshInfo
	{
		public UnitySlot proxySlot;
		public List<CombineInstance> combines;
		public List<UnitySlot> slots;
	}
}
