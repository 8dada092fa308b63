// The namespace Unity gives the project's scripts; PanelInfo names it.
namespace AssemblyCSharp {
}
