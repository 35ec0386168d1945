/// <summary>
/// Movement enums. behavior_type gives each steering behaviour its own bit (1, 2, 4 up to 0x100 =
/// 256), so several can share one int; for example arrive | seek = 0x22. run_mode and SpeedType
/// list plain choices.
/// </summary>
public enum behavior_type {
    none = 0,
    idle = 1,
    arrive = 2,
    separation = 4,
    pursuit = 8,
    interpose = 0x10,
    seek = 0x20,
    rocker = 0x40,
    navAgent = 0x80,
    constant = 0x100
}

public enum run_mode {
    Idle,
    Arrive
}

public enum SpeedType {
    Walk,
    Run,
    Idle,
    UserDefined
}
