// A production building (bakery, food processor, quarry, well): jobs are queued from the seed menu
// and the product is collected with a tap.
public class EntityFactory : EntityBase
{
	public override bool revert { get; set; }
}
