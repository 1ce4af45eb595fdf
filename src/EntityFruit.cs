// Fruit on a tree or bush: ripens on its state's timer and is picked from the seed menu.
public class EntityFruit : EntityBase
{
	public override bool revert { get; set; }

	public override void AfterWake()
	{
		WhoAmI = EntityTypes.FRUIT;
	}
}
