// Stand-in for the classes of the zombie-survival game kit that src/ uses: item prefabs, the
// characters' starter inventories, and the zombie's life. Only the fields that src/ reads.
using UnityEngine;

// An item prefab, known by its object's name (e.g. Pistol_Drop).
public class ItemData : MonoBehaviour {
}

// One starter item slot; it is empty while item is null.
public struct ItemSlot {
	public ItemData item;
	public int Num;
}

public class CharacterInventory : MonoBehaviour {
	public ItemSlot[] StarterItems;
}

public class CharacterSystem : MonoBehaviour {
	public bool dieByLifeTime;
}

public class HumanCharacter : CharacterSystem {
	public int HP;
}
