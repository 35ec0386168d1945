/// <summary>
/// Identifies each character kind that can appear in a scene, such as cowboys, horses, townsfolk,
/// zombies, ogres and wild animals, with Null as 0.
/// </summary>
public enum AnimalType
{
    Null = 00,
    //地图动物列表
    Cowboy ,
 
    Cowboy1,
    
    Cowboy2,
  
    Cowboy3,
  
    Cowboy4,
  
    Cowboy5,
   
    Cowboy6,
  
    Cowboy7,
   
    Cowboy8,
 
    /// <summary>
    /// Horse1 is 10, following Cowboy at 1 through Cowboy8 at 9.
    /// </summary>
    Horse1,
 
    Horse2,
   
    Horse3,
  
    Horse4,
 
    Horse5,

    Horse6,
  
    Groom,
    
    Shopowner,
   
    Sheriff,
   
    Blacksmith,

    Villager01,
   
    Villager02,
  
    Liar,
 
    Dandy,

    Gambler,

    BountyHunter,

    Robber,

    Farmer01,

    Farmer02,

    Farmer03,

    Pro01,

    Pro02,

    Bid01,

    Bid02,

    Zombies01,

    Zombies02,

    Zombies03,

    Zombies04 ,

    Zombies05,

    Zombies06,

    Zombies07,

    Ogre,

    OgreBoss,

    Cheetah,

    Bear,

    Wolf01,

    Wolf02,

    Wolf03,

    Deer,

    Eagle,

    /// <summary>
    /// Fox is 50, the last and highest value.
    /// </summary>
    Fox,
}
