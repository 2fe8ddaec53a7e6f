// Named by two `using UI;` lines; nothing in it is used.
namespace UI { }
