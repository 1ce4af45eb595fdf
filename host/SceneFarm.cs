using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class SceneBuilder
{
	/// <summary>The farm: entity prefabs (Entities.prefabs) that the default farm and the shop place.</summary>
	static void Farm()
	{
		Prefab<EntityGardenBed>("garden_bed", EntityTypes.GARDENBED, "empty", 1.2f,
			State("empty", PlaintState.EMPTY),
			State("wheat", PlaintState.SOW, 60, "wheat:1", "wheat:2"),
			State("corn", PlaintState.SOW, 120, "corn:1", "corn:2"),
			State("cabbage", PlaintState.SOW, 180, "cabbage:1", "cabbage:2", 2),
			State("beet", PlaintState.SOW, 240, "beet:1", "beet:2", 3));
		Prefab<EntityFactory>("bakery", EntityTypes.FACTORY, "idle", 2, State("idle", PlaintState.EMPTY),
			State("batton", PlaintState.SOW, 120, "wheat:2", "batton:1,experience:2"),
			State("corn_bread", PlaintState.SOW, 180, "corn:2", "corn_bread:1,experience:3")).dropType = DropType.TABLE;
		Prefab<EntityFactory>("food_processor", EntityTypes.FACTORY, "build", 2, State("build", PlaintState.BROKEN, 300, "", "", 0, "idle"),
			State("idle", PlaintState.EMPTY),
			State("sugar", PlaintState.SOW, 120, "beet:2", "sugar:1,experience:2"),
			State("cookies", PlaintState.SOW, 180, "wheat:1,honey:1", "cookies:1,experience:3")).dropType = DropType.TABLE;
		Prefab<EntityFactory>("hive", EntityTypes.PADDOCK, "idle", 2, State("idle", PlaintState.NONE));
		EntityAnimal bee = Prefab<EntityAnimal>("bee", EntityTypes.ANIMAL, "hungry", 0.5f, State("hungry", PlaintState.EMPTY),
			State("honey", PlaintState.SOW, 60, "feed_bee:1", "honey:1,experience:1"));
		bee.myBuilding = "hive";
		Prefab<EntityFruit>("bush_knapweed", EntityTypes.FRUIT, "grow", 1, State("grow", PlaintState.SOW, 300, "", "f_knapweed:2", 0, "grow"));
		Prefab<EntityGarbage>("Stone", EntityTypes.TREE, "stone", 1, State("stone", PlaintState.EMPTY),
			State("crush", PlaintState.SOW, 5, "icon_pick:1", "stone:2,experience:2"));
		Prefab<EntityGarbage>("Tree", EntityTypes.TREE, "tree", 1, State("tree", PlaintState.EMPTY),
			State("cut", PlaintState.SOW, 5, "icon_saw:1", "log:3,experience:2"));
		Prefab<EntityFactory>("quarry", EntityTypes.MINE, "broken", 2,
			State("broken", PlaintState.BROKEN, 0, "bricks:2", "", 3, "idle"),
			State("idle", PlaintState.EMPTY, 0, "", "", 3, "granite"),
			State("granite", PlaintState.SOW, 60, "icon_pick:1", "granite:1,experience:3", 3)).dropType = DropType.TABLE;
		Prefab<EntityFactory>("well", EntityTypes.WELL, "empty", 1, State("empty", PlaintState.EMPTY),
			State("water", PlaintState.SOW, 30, "", "water:1")).dropType = DropType.TABLE;
		EntityStorage storage = Prefab<EntityStorage>("storage", EntityTypes.STORAGE, "idle", 2, State("idle", PlaintState.NONE));
		storage.needMaterials = Prices("glass:2,bricks:2");
		storage.capacity = 100;
		Prefab<EntityDecor>("fence", EntityTypes.BUILDING, "fence", 1, State("fence", PlaintState.NONE));
	}
}
