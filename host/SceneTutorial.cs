using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class SceneBuilder
{
	/// <summary>Scene objects of the tutorial: train, mobs, comic slides, arrow and the objects its steps look up.</summary>
	static void Tutorial()
	{
		Transform town = scene.Find("Sections/Town");
		Transform route = Obj("TutorialRoute", scene).transform;

		// The intro train drives from spawnPoint to the station; its passenger walks on from spawnPoint.
		TrainController train = Obj("railway_train", scene, 22, 0, -12).AddComponent<TrainController>();
		train.spawnPoint = Obj("spawnPoint", route, 22, 0, -12).transform;
		train.stopPoint = Obj("stopPoint", route, 12, 0, -12).transform;

		// The farmer stands at the station; his points lead the tourist from there to the farm.
		EntityMOB fermer = Entity<EntityMOB>("fermer", scene, EntityTypes.MOB, "idle", 0.6f, State("idle", PlaintState.NONE));
		fermer.transform.position = new Vector3(12, 0, -9);
		Pather fp = fermer.gameObject.AddComponent<Pather>();
		fp.waitTraining = true;
		fp.points = new[] { Obj("StationPoint", route, 11, 0, -10).transform, Obj("MiddleWayPoint1", route, 9, 0, -8).transform,
			Obj("MiddleWayPoint2", route, 7, 0, -6).transform, Obj("MiddleWayPoint3", route, 5, 0, -4).transform };

		// The tourist who becomes the florist (the wharf's tourist when the delivery scene made one).
		EntityTourist tourist = Array.Find(scene.GetComponentsInChildren<EntityTourist>(true), e => e.name == "tourist_6")
			?? Entity<EntityTourist>("tourist_6", town, EntityTypes.BUILDING, "start", 0.6f, State("start", PlaintState.NONE));
		(tourist.GetComponent<Pather>() ?? tourist.gameObject.AddComponent<Pather>()).speed = 3;
		if (tourist.GetComponent<RandomMove>() == null)
			tourist.gameObject.AddComponent<RandomMove>();
		EntityWharf wharf = town.GetComponentInChildren<EntityWharf>();
		if (wharf != null && Array.IndexOf(wharf.myTourists, tourist) < 0)
			wharf.myTourists = new List<EntityBase>(wharf.myTourists) { tourist }.ToArray();

		// The villa's first inhabitant, who buys a batton from the player (MOB_1..5).
		EntityMOB mob = Array.Find(scene.GetComponentsInChildren<EntityMOB>(true), e => e.name == "v_mexico_mob_1")
			?? Entity<EntityMOB>("v_mexico_mob_1", town, EntityTypes.MOB, "walk", 0.6f);
		if (mob.GetStateByName("wait") == null)
			mob.states = new List<EntityStateType>(mob.states) { State("wait", PlaintState.EMPTY, 0, "batton:1", "coin:10", 0, "walk") }.ToArray();
		if (mob.GetStateByName("walk") == null)
			mob.states = new List<EntityStateType>(mob.states) { State("walk", PlaintState.NONE) }.ToArray();
		Pather mp = mob.GetComponent<Pather>() ?? mob.gameObject.AddComponent<Pather>();
		if (mp.getPoint("two") == null)
			mp.points = new List<Transform>(mp.points) { Obj("two", route, -4, 0, -1).transform, Obj("three", route, -2, 0, -3).transform }.ToArray();
		Obj("Tutorial_Waypoint", scene, -5, 0, 0);

		// The yard the food processor is built in; a flowerbed that, once grown, starts the flowers lesson.
		Prefab<EntityYard>("coop", EntityTypes.BUILDING, "idle", 3, State("idle", PlaintState.NONE));
		Prefab<EntityDecor>("flowerbed", EntityTypes.BUILDING, "build", 1, State("build", PlaintState.BROKEN, 60, "", "", 0, "idle"),
			State("idle", PlaintState.NONE)).gameObject.tag = "flower_tutorial_call";

		// Comic slides 1..3 of the intro, hidden until the tutorial shows one.
		ComixSlides comix = gui.comixSlides.GetComponent<ComixSlides>();
		comix.slides = new GameObject[4];
		for (int i = 0; i < 4; i++)
			comix.slides[i] = Obj("slide" + i, comix.transform);
		comix.gameObject.SetActive(false);

		// The pointer (its coordinates count from the top left corner of the screen, TArrow.ConvertCoord) and the hint
		// window with its OK and speed-up buttons; UI parts in pixels.
		Transform topLeft = Obj("TopLeft", ui, -Screen.width / 2f, Screen.height / 2f).transform;
		TraningWindow tw = gui.traningWindow;
		topLeft.localScale = Add<TArrow>("TArrow", topLeft).transform.localScale = tw.transform.localScale = comix.transform.localScale = Vector3.one;
		tw.transform.localPosition = new Vector3(0, -250, 0);
		tw.Button.AddComponent<TraningButtonClose>();
		tw.Button.transform.localPosition = new Vector3(350, -60, 0);
		tw.UIbuttonText.transform.parent = tw.Button.transform;
		tw.SpeedBut.AddComponent<ButtonClick>().clickAction = tw.SpeedUp;
		tw.SpeedBut.transform.localPosition = new Vector3(350, 60, 0);
		tw.SetLayout(TraningWindow.WindowLayout.DEFAULT);
		tw.CarBut.SetActive(false);
		tw.ButBuild.SetActive(false);
		tw.ButNotBuild.SetActive(false);
	}
}
