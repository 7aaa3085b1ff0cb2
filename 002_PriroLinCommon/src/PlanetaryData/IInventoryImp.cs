/*
 * Settable record of ship counts for one planet id and colony name, with one int property for each
 * ship number from Ship1 to Ship15.
 */
namespace PriroLin.Common.PlanetaryData;

public interface IInventoryImp
{
	string PlanetId {
		get;
		set;
	}
	string ColonyName {
		get;
		set;
	}
	int Ship1 {
		get;
		set;
	}
	int Ship2 {
		get;
		set;
	}
	int Ship3 {
		get;
		set;
	}
	int Ship4 {
		get;
		set;
	}
	int Ship5 {
		get;
		set;
	}
	int Ship6 {
		get;
		set;
	}
	int Ship7 {
		get;
		set;
	}
	int Ship8 {
		get;
		set;
	}
	int Ship9 {
		get;
		set;
	}
	int Ship10 {
		get;
		set;
	}
	int Ship11 {
		get;
		set;
	}
	int Ship12 {
		get;
		set;
	}
	int Ship13 {
		get;
		set;
	}
	int Ship14 {
		get;
		set;
	}
	int Ship15 {
		get;
		set;
	}
}
