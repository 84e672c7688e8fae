/* REMARKS:
 * 
 * - Message tags. It provides a tagging mechanism for the messages.
 * 
 */

public enum eMessageTag {
    // Sent in the init phase :

    sending_token   = 0,    // Token data, used to set everybody to the same game state
    /// <summary>
    /// Tags are sent as numbers, so both peers need identical values.
    /// </summary>
    player_config   = 1,    // Some game setup variables (camera mode, car type, car level)
    level_info      = 2,    // Current level, set by the main player, and synced to all. Contains nitro count.
    
    // Sent in the game phase :    
    
    start_intro     = 3,    // Start the level intro animation
    /// <summary>
    /// Init-phase tags 0 to 2 come before game-phase tags.
    /// </summary>
    skip_intro      = 4,    // Skip the level intro animation
    count_down      = 5,    // The 3..2..1...GO animation done when starting the race and resuming from pausing
    resume_game     = 6,    // Bring back the game when it was paused (like showing setting menu)
    pause_game      = 7,    // Pause the game and show pause menu
    end_game        = 8,    // End the level and get the race result
    /// <summary>
    /// Sent continuously, so it carries the per-player position, rotation, velocity and direction
    /// state.
    /// </summary>
    transform_update = 9,   // Position.x,y,.. Rotation.x,y,z Velocity.x,y,.. Direction.x,y,...
    timer_update    = 10,   // Timer updates to sync all player time counters

    // Replay related
    replay_done     = 11,
    /// <summary>
    /// Replay tags follow the game tags; append new tags before qty.
    /// </summary>
    game_data       = 12,

    // always keep last
    qty
}
