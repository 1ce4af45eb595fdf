// A garden bed: sown from the seed menu, harvested by dragging the crop's item over it.
public class EntityGardenBed : EntityBase
{
	public override bool revert { get; set; }

	public override void AfterWake()
	{
		WhoAmI = EntityTypes.GARDENBED;
	}
}
