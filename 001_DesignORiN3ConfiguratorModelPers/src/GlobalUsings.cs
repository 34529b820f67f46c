// DataAttribute names the namespace Galvolix.CommonUtilities.IO.Persistence.DataAttribute in the attribute usages ([DataAttribute.X]).
global using DataAttribute = Galvolix.CommonUtilities.IO.Persistence.DataAttribute;
