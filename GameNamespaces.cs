//有些文件引用(`using X;`)的游戏自己的命名空间, 项目里没有类型在其中:
//`using`只需要一个空的声明.
namespace GameUI { }
namespace MY_NPC { }
namespace FiniteStateMachine { }
namespace valrovel { }
