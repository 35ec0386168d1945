// Stand-ins for third-party namespaces that game files import but use nothing from:
// RootMotion.FinalIK (the Final IK asset: inverse kinematics for characters) and
// LostPolygon.AndroidBluetoothMultiplayer.Examples (the Android Bluetooth Multiplayer asset's example scripts).
namespace RootMotion.FinalIK { }
namespace LostPolygon.AndroidBluetoothMultiplayer.Examples { }
