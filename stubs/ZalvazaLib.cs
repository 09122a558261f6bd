// Stand-in for an outside helper library: only its namespace, which a using directive in the game names.
namespace ZalvazaLib { }
