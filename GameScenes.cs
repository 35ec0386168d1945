public enum GameScenes {

	FirstLoading = 0,

	Empty,

	NoviceVillage,	//新手村 2.0 重命名：原来叫Guide

	Cell,			//监狱 2.0 原来叫prison

	Canyon,			//峡谷 2.0原来加后缀1代表下雪

	Forest,//森林

	Bar,//酒馆

	Mine , //矿洞

	Cemetery, //墓地

	/// <summary>
	/// Null is 9, not 0; FirstLoading is the default value.
	/// </summary>
	Null,

    ForMinYUI
}
