/// <summary>
/// Tutorial steps. The order is part of the tutorial flow: "state += 1" steps to the next value,
/// Training.resume maps saved numbers by ranges, and Player.tutstep keeps the number (0 = no
/// tutorial). The names are Language keys of the hint texts.
/// </summary>
public enum TranStateNums {
	NONE,
	TRAIN_FOLLOW,
	MOB_FOLLOW,
	COMIX_HI,
	COMIX_1,
	COMIX_2,
	COMIX_3,
	COMIX_LEAVE,
	HELLO,
	HARVEST_1,
	HARVEST_2,
	HARVEST_3,
	PLANTSEED_1,	// 12
	PLANTSEED_2,
	PLANTSEED_3,
	BAKE_1A,		// 15
	BAKE_1B,
	BAKE_1C,
	LEVELUP_1,
	BAKE_2,
	BAKE_3,
	BAKE_4,
	PET_1,			// 22
	PET_2,
	PET_3,
	PETBUY_1,		// 25
	PETBUY_2,
	PETBUY_3,
	PETBUY_4,
	FEED_1,			// 29
	FEED_2,
	FEED_3,
	LEVELUP_2,		// 32
	BUILD_1,
	BUILD_2,
	BUILD_3,
	BUILD_4,
	BOOST_1,		// 37
	BOOST_2,
	MAKEFOOD_1,		// 39
	MAKEFOOD_3,
	MAKEFOOD_3a,
	MAKEFOOD_5,
	MAKEFOOD_6,
	LEVELUP_3,		// 44
	VILLA_1,
	VILLA_2,
	VILLA_3,
	VILLA_4,
	VILLA_5,		// 49
	CARRIER_1,
	CARRIER_2,
	CARRIER_3,
	CARRIER_4,
	VILLA_6,		// 54
	VILLA_7,
	VILLA_7A,
	VILLA_8,
	VILLA_9,
	HIREJAMES_1,	// 59
	HIREJAMES_2,
	HIREJAMES_3,
	HIREJAMES_4,
	HIREJAMES_5,
	CAR_0,			// 64
	CAR_1,
	CAR_2,
	CAR_3,
	MOB_1,			// 68
	MOB_2,
	MOB_3,
	MOB_4,
	MOB_5,
	CAR_3b,			// 73
	CAR_4,
	CAR_5,
	END_FIRST_TRANING_BYE,	// 76
	END_FIRST_TRANING,
	HARVEST_FAIL,	// 78
	PLANTSEED_FAIL,
	PET_FAIL,
	FEED_FAIL,
	MAKEFOOD_HARVEST_FAIL,
	TRANLOAD,
	FLOWERS_INIT,
	FLOWERS_1,
	FLOWERS_2,
	FLOWERS_3,
	FLOWERS_END,
	TASKS_INIT,
	TASKS_1,
	TASKS_2,
	WHARF_TRAINING,
	WHARF_END
}
