// The game's own namespaces that some files import (`using X;`) although no type of the project lives in them:
// an empty declaration is all that `using` needs.
namespace GameUI { }
namespace MY_NPC { }
namespace FiniteStateMachine { }
namespace valrovel { }
