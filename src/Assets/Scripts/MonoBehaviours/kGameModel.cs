// cAdjust.cs has "using kGameModel;" but uses nothing from it: the namespace is declared here, empty.
namespace kGameModel
{
}
