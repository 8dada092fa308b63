// Stand-in for the SQLite plug-in: PanelInfo names only its namespace.
namespace LorlaRa.SQLite {
}
