/*
 * Swaps each track's materials for copies whose textures are loaded from a resolution folder
 * picked per device class, and can check ahead of time that every such texture exists. A track
 * index (0-12) selects two parallel entries: a MaterialQuality list naming each material, its type
 * and up to four texture names, and a flat quality table with one row per material type and one
 * column per device class. GetTextureQuality reads that table, GetTextureQualityFolder turns the
 * result into a folder name, and GetTexturePath joins it with the texture name into a Resources
 * path. ApplyTrackQuality and ValidateTextureExistance both build paths this way. Neither keeps
 * any state between calls.
 */
using UnityEngine;
using System;

/// <summary>
/// Every member is static, so instances carry nothing. Both per-track arrays are indexed by the
/// same track number, 0 for the first Japan track up to 12 for Zurich, and must stay in the same
/// order. Adding a track means appending a material list and a quality table to both combined
/// arrays and raising the hard-coded 13 in ValidateTextureExistance. Static field initializers run
/// in textual order, so each per-track array must stay declared above the combined array that
/// refers to it; otherwise the combined array would capture null at that slot.
/// </summary>
public class TRACKS_QUALITY {
    // Number of device class entries per material type row in the quality tables
    private const int c_numDeviceClassesInTable = 18;
    // Last device class checked by the texture validation
    private const int c_lastValidatedDeviceClass = 12;

    #region MATERIALS_BY_TRACK
    // Track1
    static MaterialQuality[] c_arTrack01Materials = new MaterialQuality[]{ new MaterialQuality(eMaterialType.walls, "Japan_Alpha_city", new string[]{"Japan_Alpha_city"}),
                                                new MaterialQuality(eMaterialType.vegetation, "Japan_Alpha_vegetation", new string[]{"Japan_Alpha_vegetation", "track01_LM_vegetation"}),
                                                new MaterialQuality(eMaterialType.walls, "Japan_buildings_city", new string[]{"Japan_buildings_city", "track01_LM_buildings"}),
                                                new MaterialQuality(eMaterialType.walls, "Japan_buildings_industrial", new string[]{"Japan_buildings_industrial", "track01_LM_buildings"}),
                                                new MaterialQuality(eMaterialType.background, "Japan_hills", new string[]{"Japan_hills", "track01_LM_ground"}),
                                                new MaterialQuality(eMaterialType.props, "Japan_props", new string[]{"Japan_props", "track01_LM_Props"}),
                                                new MaterialQuality(eMaterialType.road, "Japan_road_city", new string[]{"Japan_road_city", "track01_LM_ground", "Japan_road_City_alpha", "track01_specular"}),
                                                new MaterialQuality(eMaterialType.road, "Japan_road_forest", new string[]{"Japan_road_forest", "track01_LM_ground", "Japan_road_Forest_alpha", "track01_specular"}),
                                                new MaterialQuality(eMaterialType.sky, "Nightsky01", new string[]{"Nightsky04"}),
                                                new MaterialQuality(eMaterialType.glow, "Reflector_glow", new string[]{"Reflector_glow"}),
                                                new MaterialQuality(eMaterialType.lights, "track01_Alpha_lights", new string[]{"Japan_Alpha_vegetation"}),
                                                new MaterialQuality(eMaterialType.walls, "track01_tunnel", new string[]{"Japan_Tunnel", "track01_LM_ground"}),
                                                new MaterialQuality(eMaterialType.vegetation, "animatedcrowd_01", new string[]{"animatedcrowd_01", "track01_LM_Props"})};

    // Track2
    static MaterialQuality[] c_arTrack02Materials = new MaterialQuality[]{new MaterialQuality(eMaterialType.walls, "Japan_Alpha_city", new string[]{"Japan_Alpha_city"}),
                                                new MaterialQuality(eMaterialType.vegetation, "Japan_Alpha_Vegetation", new string[]{"Japan_Alpha_Vegetation", "track02_LM_Alpha"}),
                                                new MaterialQuality(eMaterialType.walls, "Japan_Buildings_City", new string[]{"Japan_buildings_City", "track02_LM_Buildings"}),
                                                new MaterialQuality(eMaterialType.walls, "Japan_Buildings_Industrial", new string[]{"Japan_buildings_industrial", "track02_LM_Buildings"}),
                                                new MaterialQuality(eMaterialType.background, "Japan_Hills", new string[]{"Japan_hills", "track02_LM_Ground"}),
                                                new MaterialQuality(eMaterialType.props, "Japan_Props", new string[]{"Japan_props", "track02_LM_Props"}),
                                                new MaterialQuality(eMaterialType.road, "Japan_Road_City02", new string[]{"Japan_road_city02", "track02_LM_Ground", "Japan_road_City02_alpha", "track02_specular"}),
                                                new MaterialQuality(eMaterialType.road, "Japan_Road_Forest02", new string[]{"Japan_road_Forest02", "track02_LM_Ground", "Japan_road_Forest02_alpha", "track02_specular"}),
                                                new MaterialQuality(eMaterialType.road, "Japan_Road_Industrial", new string[]{"Japan_road_Industrial", "track02_LM_Ground", "Japan_road_Industrial_alpha", "track02_specular"}),
                                                new MaterialQuality(eMaterialType.walls, "Japan_Tunnel02", new string[]{"Japan_Tunnel02", "track02_LM_Props"}),
                                                new MaterialQuality(eMaterialType.sky, "Nightsky01", new string[]{"Nightsky02"}),
                                                new MaterialQuality(eMaterialType.glow, "Reflector_glow", new string[]{"Reflector_glow"}),
                                                new MaterialQuality(eMaterialType.lights, "track02_Alpha_lights", new string[]{"Japan_Alpha_vegetation"}),
                                                new MaterialQuality(eMaterialType.vegetation, "animatedcrowd_01", new string[]{"animatedcrowd_01", "track02_LM_Props"})};

    // Track3
    static MaterialQuality[] c_arTrack03Materials = new MaterialQuality[]{new MaterialQuality(eMaterialType.walls, "Japan_Alpha_city", new string[]{"Japan_Alpha_city"}),
                                                new MaterialQuality(eMaterialType.vegetation, "Japan_Alpha_vegetation", new string[]{"Japan_Alpha_vegetation", "track03_LM_Alpha"}),
                                                new MaterialQuality(eMaterialType.walls, "Japan_Buildings_City", new string[]{"Japan_buildings_city", "track03_LM_Buildings"}),
                                                new MaterialQuality(eMaterialType.walls, "Japan_Buildings_Industrial", new string[]{"Japan_buildings_industrial", "track03_LM_Buildings"}),
                                                new MaterialQuality(eMaterialType.background, "Japan_Hills", new string[]{"Japan_hills", "track03_LM_Ground"}),
                                                new MaterialQuality(eMaterialType.props, "Japan_Props", new string[]{"Japan_props", "track03_LM_Props"}),
                                                new MaterialQuality(eMaterialType.road, "Japan_Road_City02", new string[]{"Japan_road_city02", "track03_LM_Ground", "Japan_road_City02_alpha", "track03_specular"}),
                                                new MaterialQuality(eMaterialType.road, "Japan_Road_Forest02", new string[]{"Japan_road_Forest02", "track03_LM_Ground", "Japan_road_Forest02_alpha", "track03_specular"}),
                                                new MaterialQuality(eMaterialType.road, "Japan_Road_Industrial", new string[]{"Japan_road_Industrial", "track03_LM_Ground", "Japan_road_Industrial_alpha", "track03_specular"}),
                                                new MaterialQuality(eMaterialType.walls, "Japan_Tunnel02", new string[]{"Japan_Tunnel02", "track03_LM_Props"}),
                                                new MaterialQuality(eMaterialType.sky, "Nightsky01", new string[]{"Nightsky01"}),
                                                new MaterialQuality(eMaterialType.glow, "Reflector_glow", new string[]{"Reflector_glow"}),
                                                new MaterialQuality(eMaterialType.lights, "track03_Alpha_lights", new string[]{"Japan_Alpha_vegetation"}),
                                                new MaterialQuality(eMaterialType.vegetation, "animatedcrowd_01", new string[]{"animatedcrowd_01", "track03_LM_Props"})};

    // Track4
    static MaterialQuality[] c_arTrack04Materials = new MaterialQuality[]{new MaterialQuality(eMaterialType.walls, "Canyon_Cliff", new string[]{"Canyon_Cliff", "track04_LM_rocks2"}),
                                                new MaterialQuality(eMaterialType.ground, "Canyon_Dirt_Tile", new string[]{"Canyon_Dirt_Tile", "track04_LM_Ground"}),
                                                new MaterialQuality(eMaterialType.glow, "Canyon_glows", new string[]{"Canyon_Vegetation"}),
                                                new MaterialQuality(eMaterialType.ground, "Canyon_Hills_Tile", new string[]{"Canyon_Hills_Tile", "track04_LM_rocks2"}),
                                                new MaterialQuality(eMaterialType.ground, "Canyon_HillsSand_Blend", new string[]{"Canyon_HillsSand_Blend", "track04_LM_rocks2"}),
                                                new MaterialQuality(eMaterialType.props, "Canyon_Props", new string[]{"Canyon_Props", "track04_LM_Vegetation"}),
                                                new MaterialQuality(eMaterialType.road, "Canyon_Road", new string[]{"Canyon_Road", "track04_LM_Ground", "Canyon_Road_alpha", "track04_specular"}),
                                                new MaterialQuality(eMaterialType.sky, "Canyon_sky", new string[]{"Canyon_sky02"}),
                                                new MaterialQuality(eMaterialType.walls, "Canyon_Structures", new string[]{"Canyon_Structures", "track04_LM_Vegetation"}),
                                                new MaterialQuality(eMaterialType.vegetation, "Canyon_Vegetation", new string[]{"Canyon_Vegetation", "track04_LM_Vegetation"}),
                                                new MaterialQuality(eMaterialType.walls, "Canyon_Wall", new string[]{"Canyon_Wall", "track04_LM_rocks"}),
                                                new MaterialQuality(eMaterialType.vegetation, "animatedcrowd_01", new string[]{"animatedcrowd_01", "track04_LM_Vegetation"})};

    // Track5
    static MaterialQuality[] c_arTrack05Materials = new MaterialQuality[]{new MaterialQuality(eMaterialType.walls, "Canyon_Cliff", new string[]{"Canyon_Cliff", "track05_LM_rocks2"}),
                                                new MaterialQuality(eMaterialType.ground, "Canyon_Dirt_Tile", new string[]{"Canyon_Dirt_Tile", "track05_LM_Ground"}),
                                                new MaterialQuality(eMaterialType.glow, "Canyon_glows", new string[]{"Canyon_Vegetation"}),
                                                new MaterialQuality(eMaterialType.ground, "Canyon_Hills_Tile", new string[]{"Canyon_Hills_Tile", "track05_LM_rocks2"}),
                                                new MaterialQuality(eMaterialType.ground, "Canyon_HillsSand_Blend", new string[]{"Canyon_HillsSand_Blend", "track05_LM_rocks2"}),
                                                new MaterialQuality(eMaterialType.props, "Canyon_Props", new string[]{"Canyon_Props", "track05_LM_Vegetation"}),
                                                new MaterialQuality(eMaterialType.road, "Canyon_Road", new string[]{"Canyon_Road", "track05_LM_Ground", "Canyon_Road_alpha", "track05_specular"}),
                                                new MaterialQuality(eMaterialType.sky, "Canyon_sky", new string[]{"Canyon_sky"}),
                                                new MaterialQuality(eMaterialType.walls, "Canyon_Structures", new string[]{"Canyon_Structures", "track05_LM_rocks"}),
                                                new MaterialQuality(eMaterialType.vegetation, "Canyon_Vegetation", new string[]{"Canyon_Vegetation", "track05_LM_Vegetation"}),
                                                new MaterialQuality(eMaterialType.walls, "Canyon_Wall", new string[]{"Canyon_Wall", "track05_LM_rocks"}),
                                                new MaterialQuality(eMaterialType.background, "Canyon_Water", new string[]{"Canyon_Water", "track05_LM_rocks2"}),
                                                new MaterialQuality(eMaterialType.vegetation, "animatedcrowd_01", new string[]{"animatedcrowd_01", "track05_LM_Vegetation"})};

    // Track6
    static MaterialQuality[] c_arTrack06Materials = new MaterialQuality[]{new MaterialQuality(eMaterialType.walls, "Canyon_Cliff", new string[]{"Canyon_Cliff", "track06_LM_rocks"}),
                                                new MaterialQuality(eMaterialType.ground, "Canyon_Dirt_Tile", new string[]{"Canyon_Dirt_Tile", "track06_LM_Ground"}),
                                                new MaterialQuality(eMaterialType.glow, "Canyon_glows", new string[]{"Canyon_Vegetation"}),
                                                new MaterialQuality(eMaterialType.ground, "Canyon_HillsSand_Blend", new string[]{"Canyon_HillsSand_Blend", "track06_LM_rocks2"}),
                                                new MaterialQuality(eMaterialType.props, "Canyon_Props", new string[]{"Canyon_Props", "track06_LM_Vegetation"}),
                                                new MaterialQuality(eMaterialType.road, "Canyon_Road", new string[]{"Canyon_Road", "track06_LM_Ground", "Canyon_Road_alpha", "track06_specular"}),
                                                new MaterialQuality(eMaterialType.sky, "Canyon_sky", new string[]{"Canyon_sky03"}),
                                                new MaterialQuality(eMaterialType.walls, "Canyon_Structures", new string[]{"Canyon_Structures", "track06_LM_Vegetation"}),
                                                new MaterialQuality(eMaterialType.vegetation, "Canyon_Vegetation", new string[]{"Canyon_Vegetation", "track06_LM_Vegetation"}),
                                                new MaterialQuality(eMaterialType.walls, "Canyon_Wall", new string[]{"Canyon_Wall", "track06_LM_rocks2"}),
                                                new MaterialQuality(eMaterialType.vegetation, "animatedcrowd_01", new string[]{"animatedcrowd_01", "track06_LM_Vegetation"})};

    // Track7
    static MaterialQuality[] c_arTrack07Materials = new MaterialQuality[]{new MaterialQuality(eMaterialType.sky, "Nightsky01", new string[]{"Nightsky03"}),
                                                new MaterialQuality(eMaterialType.vegetation, "SF_Alpha_Vegetation", new string[]{"SF_Alpha_Vegetation", "track07_LM_Alpha"}),
                                                new MaterialQuality(eMaterialType.walls, "SF_Buildings_City", new string[]{"SF_Buildings_City", "track07_LM_Buildings"}),
                                                new MaterialQuality(eMaterialType.walls, "SF_Buildings_City02", new string[]{"SF_Buildings_City02", "track07_LM_Buildings"}),
                                                new MaterialQuality(eMaterialType.walls, "SF_Buildings_houses", new string[]{"SF_Buildings_houses", "track07_LM_Buildings"}),
                                                new MaterialQuality(eMaterialType.props, "SF_Props", new string[]{"SF_Props", "track07_LM_Props"}),
                                                new MaterialQuality(eMaterialType.road, "SF_Road_City", new string[]{"SF_Road_city", "track07_LM_Ground", "SF_Road_city_alpha", "track07_specular"}),
                                                new MaterialQuality(eMaterialType.road, "SF_Road_city02", new string[]{"SF_Road_city02", "track07_LM_Ground", "SF_Road_city02_alpha", "track07_specular"}),
                                                new MaterialQuality(eMaterialType.background, "SF_terrain01", new string[]{"SF_terrain01", "track07_LM_Ground"}),
                                                new MaterialQuality(eMaterialType.glow, "track07_Alpha_glows", new string[]{"SF_Alpha_Vegetation"}),
                                                new MaterialQuality(eMaterialType.vegetation, "animatedcrowd_01", new string[]{"animatedcrowd_01", "track07_LM_Props"})};

    // Track8
    static MaterialQuality[] c_arTrack08Materials = new MaterialQuality[]{new MaterialQuality(eMaterialType.sky, "Nightsky01", new string[]{"Nightsky02"}),     
                                                new MaterialQuality(eMaterialType.background, "SF_Alpha_fog", new string[]{"SF_Alpha_fog"}),
                                                new MaterialQuality(eMaterialType.vegetation, "SF_Alpha_Vegetation", new string[]{"SF_Alpha_Vegetation", "track08_LM_Alpha"}),
                                                new MaterialQuality(eMaterialType.walls, "SF_Buildings_City", new string[]{"SF_Buildings_City", "track08_LM_Buildings"}),
                                                new MaterialQuality(eMaterialType.walls, "SF_buildings_industrial", new string[]{"SF_Buildings_Industrial", "track08_LM_Buildings"}),
                                                new MaterialQuality(eMaterialType.props, "SF_Props", new string[]{"SF_Props", "track08_LM_Props"}),
                                                new MaterialQuality(eMaterialType.road, "SF_Road_city03", new string[]{"SF_Road_city03", "track08_LM_Ground", "SF_Road_City_alpha", "track08_specular"}),
                                                new MaterialQuality(eMaterialType.background, "SF_terrain01", new string[]{"SF_terrain01", "track08_LM_Ground"}),
                                                new MaterialQuality(eMaterialType.glow, "track08_Alpha_glows", new string[]{"SF_Alpha_Vegetation"}),
                                                new MaterialQuality(eMaterialType.vegetation, "animatedcrowd_01", new string[]{"animatedcrowd_01", "track08_LM_Props"})};

    // Track9
    static MaterialQuality[] c_arTrack09Materials = new MaterialQuality[]{new MaterialQuality(eMaterialType.sky, "Nightsky01", new string[]{"Nightsky01"}),     
                                                new MaterialQuality(eMaterialType.background, "SF_Alpha_fog", new string[]{"SF_Alpha_fog"}),
                                                new MaterialQuality(eMaterialType.vegetation, "SF_Alpha_Vegetation", new string[]{"SF_Alpha_Vegetation", "track09_LM_Alpha"}),
                                                new MaterialQuality(eMaterialType.walls, "SF_Buildings_City", new string[]{"SF_Buildings_City", "track09_LM_Buildings"}),
                                                new MaterialQuality(eMaterialType.walls, "SF_Buildings_City02", new string[]{"SF_Buildings_City02", "track09_LM_Buildings"}),
                                                new MaterialQuality(eMaterialType.walls, "SF_Buildings_houses", new string[]{"SF_Buildings_houses", "track09_LM_Buildings"}),
                                                new MaterialQuality(eMaterialType.props, "SF_Props", new string[]{"SF_Props", "track09_LM_Props"}),
                                                new MaterialQuality(eMaterialType.ground, "SF_Road_city02", new string[]{"SF_Road_city02", "track09_LM_Ground"}),
                                                new MaterialQuality(eMaterialType.road, "SF_Road_city03", new string[]{"SF_Road_city03", "track09_LM_Ground", "SF_Road_city03_alpha", "track09_specular"}),
                                                new MaterialQuality(eMaterialType.background, "SF_terrain01", new string[]{"SF_terrain01", "track09_LM_Ground"}),
                                                new MaterialQuality(eMaterialType.glow, "track08_Alpha_glows", new string[]{"SF_Alpha_Vegetation"}),
                                                new MaterialQuality(eMaterialType.vegetation, "animatedcrowd_01", new string[]{"animatedcrowd_01", "track09_LM_Props"})};

    // Track10
    static MaterialQuality[] c_arTrack10Materials = new MaterialQuality[]{new MaterialQuality(eMaterialType.sky, "alp_sky02", new string[]{"alp_sky02"}),
                                                new MaterialQuality(eMaterialType.vegetation, "Alps_Alphas", new string[]{"Alps_Alphas", "track10_LM_Vegetation"}),
                                                new MaterialQuality(eMaterialType.glow, "Alps_Alphas_glow", new string[]{"Alps_Alphas"}),
                                                new MaterialQuality(eMaterialType.walls, "Alps_Cliff", new string[]{"Alps_Cliff", "track10_LM_rocks"}),
                                                new MaterialQuality(eMaterialType.walls, "Alps_Cliff_SNOW", new string[]{"Alps_Cliff_SNOW", "track10_LM_rocks"}),
                                                new MaterialQuality(eMaterialType.ground, "Alps_Grass", new string[]{"Alps_Grass", "track10_LM_Ground"}),
                                                new MaterialQuality(eMaterialType.ground, "Alps_Grass_SNOW", new string[]{"Alps_Grass_SNOW", "track10_LM_Ground"}),
                                                new MaterialQuality(eMaterialType.walls, "Alps_Houses", new string[]{"Alps_Houses", "track10_LM_props"}),
                                                new MaterialQuality(eMaterialType.props, "Alps_Props", new string[]{"Alps_Props", "track10_LM_props"}),
                                                new MaterialQuality(eMaterialType.road, "Alps_Road", new string[]{"Alps_Road", "track10_LM_Ground", "Alps_Road_alpha", "track10_specular"}),
                                                new MaterialQuality(eMaterialType.road, "Alps_Road_SNOW", new string[]{"Alps_Road_SNOW", "track10_LM_Ground", "Alps_Road_SNOW_alpha", "track10_specular"}),
                                                new MaterialQuality(eMaterialType.walls, "Alps_Structures", new string[]{"Alps_Structures", "track10_LM_props"}),
                                                new MaterialQuality(eMaterialType.vegetation, "animatedcrowd_01", new string[]{"animatedcrowd_01", "track10_LM_props"})};

    // Track11
    static MaterialQuality[] c_arTrack11Materials = new MaterialQuality[]{new MaterialQuality(eMaterialType.sky, "alp_sky03", new string[]{"Canyon_sky02"}),
                                                new MaterialQuality(eMaterialType.vegetation, "Alps_Alphas", new string[]{"Alps_Alphas", "track11_LM_vegetation"}),
                                                new MaterialQuality(eMaterialType.glow, "Alps_Alphas_glow", new string[]{"Alps_Alphas"}),
                                                new MaterialQuality(eMaterialType.walls, "Alps_Cliff_SNOW", new string[]{"Alps_Cliff_SNOW", "track11_LM_rocks"}),
                                                new MaterialQuality(eMaterialType.ground, "Alps_Grass_SNOW", new string[]{"Alps_Grass_SNOW", "track11_LM_Ground"}),
                                                new MaterialQuality(eMaterialType.walls, "Alps_Houses", new string[]{"Alps_Houses", "track11_LM_props"}),
                                                new MaterialQuality(eMaterialType.props, "Alps_Props", new string[]{"Alps_Props", "track11_LM_props"}),
                                                new MaterialQuality(eMaterialType.road, "Alps_Road_SNOW", new string[]{"Alps_Road_SNOW", "track11_LM_Ground", "Alps_Road_SNOW_alpha", "track11_specular"}),
                                                new MaterialQuality(eMaterialType.walls, "Alps_Structures", new string[]{"Alps_Structures", "track11_LM_props"}),
                                                new MaterialQuality(eMaterialType.vegetation, "animatedcrowd_01", new string[]{"animatedcrowd_01", "track11_LM_props"})};

    // Track12
    static MaterialQuality[] c_arTrack12Materials = new MaterialQuality[]{new MaterialQuality(eMaterialType.sky, "alp_sky", new string[]{"alp_sky"}),
                                                new MaterialQuality(eMaterialType.vegetation, "Alps_Alphas", new string[]{"Alps_Alphas", "track12_LM_vegetation"}),
                                                new MaterialQuality(eMaterialType.glow, "Alps_Alphas_glow", new string[]{"Alps_Alphas"}),
                                                new MaterialQuality(eMaterialType.walls, "Alps_Cliff", new string[]{"Alps_Cliff", "track12_LM_rocks"}),
                                                new MaterialQuality(eMaterialType.walls, "Alps_Cliff_SNOW", new string[]{"Alps_Cliff_SNOW", "track12_LM_rocks"}),
                                                new MaterialQuality(eMaterialType.ground, "Alps_Grass", new string[]{"Alps_Grass", "track12_LM_Ground"}),
                                                new MaterialQuality(eMaterialType.ground, "Alps_Grass_SNOW", new string[]{"Alps_Grass_SNOW", "track12_LM_Ground"}),
                                                new MaterialQuality(eMaterialType.walls, "Alps_Houses", new string[]{"Alps_Houses", "track12_LM_props"}),
                                                new MaterialQuality(eMaterialType.props, "Alps_Props", new string[]{"Alps_Props", "track12_LM_props"}),
                                                new MaterialQuality(eMaterialType.road, "Alps_Road", new string[]{"Alps_Road", "track12_LM_Ground", "Alps_Road_alpha", "track12_specular"}),
                                                new MaterialQuality(eMaterialType.road, "Alps_Road_SNOW", new string[]{"Alps_Road_SNOW", "track12_LM_Ground", "Alps_Road_SNOW_alpha", "track12_specular"}),
                                                new MaterialQuality(eMaterialType.walls, "Alps_Structures", new string[]{"Alps_Structures", "track12_LM_props"}),
                                                new MaterialQuality(eMaterialType.vegetation, "animatedcrowd_01", new string[]{"animatedcrowd_01", "track12_LM_props"})};

    // Track13
    static MaterialQuality[] c_arTrack13Materials = new MaterialQuality[]{new MaterialQuality(eMaterialType.sky, "Nightsky01", new string[]{"Nightsky01"}),
                                                new MaterialQuality(eMaterialType.lights, "lamplights", new string[]{"track13_lamplights"}),
                                                new MaterialQuality(eMaterialType.lights, "track10_lamplights", new string[]{"track13_lamplights"}),
                                                new MaterialQuality(eMaterialType.walls, "track13_alpha-railing", new string[]{"track13_alpha-railing", "track13_lightmap"}),
                                                new MaterialQuality(eMaterialType.vegetation, "track13_alpha-tree", new string[]{"track13_alpha-tree", "track13_lightmap"}),
                                                new MaterialQuality(eMaterialType.walls, "track13_barriers", new string[]{"track13_barriers", "track13_lightmap"}),
                                                new MaterialQuality(eMaterialType.props, "track13_billboards", new string[]{"track13_billboards", "track13_lightmap"}),
                                                new MaterialQuality(eMaterialType.walls, "track13_building01", new string[]{"track13_building01", "track13_lightmap"}),
                                                new MaterialQuality(eMaterialType.walls, "track13_building02", new string[]{"track13_building02", "track13_lightmap"}),
                                                new MaterialQuality(eMaterialType.walls, "track13_building03", new string[]{"track13_building03", "track13_lightmap"}),
                                                new MaterialQuality(eMaterialType.walls, "track13_building04", new string[]{"track13_building04", "track13_lightmap"}),
                                                new MaterialQuality(eMaterialType.ground, "track13_ground01", new string[]{"track13_ground01", "track13_lightmap"}),
                                                new MaterialQuality(eMaterialType.road, "track13_ground02", new string[]{"track13_ground02", "track13_lightmap", "track13_ground02_alpha", "track13_specular"}),
                                                new MaterialQuality(eMaterialType.lights, "track13_lamplights", new string[]{"track13_lamplights"})};

    // Complete table
    static MaterialQuality[][] c_arTrackMaterialQualities= new MaterialQuality[][]   { c_arTrack01Materials, // 0 Japan0
                                                c_arTrack02Materials, // 1 Japan1
                                                c_arTrack03Materials, // 2 Japan2
                                                c_arTrack04Materials, // 3 Canyon0
                                                c_arTrack05Materials, // 4 Canyon1
                                                c_arTrack06Materials, // 5 Canyon2
                                                c_arTrack07Materials, // 6 SF0
                                                c_arTrack08Materials, // 7 SF1
                                                c_arTrack09Materials, // 8 SF2
                                                c_arTrack10Materials, // 9 Alps0
                                                c_arTrack11Materials, // 10 Alps1
                                                c_arTrack12Materials, // 11 Alps2
                                                c_arTrack13Materials  // 12 Zurich
                                                };
    #endregion MATERIALS_BY_TRACK
    

    #region QUALITY_TABLES
    /// <summary>
    /// Flat 13-row by 18-column table (234 entries) for track index 0: entry = deviceClass ordinal
    /// + materialType ordinal * c_numDeviceClassesInTable. Here the first row holds XLarge at
    /// columns 4, 6, 12, 13, 14 and 17 and Large elsewhere, so a material whose type ordinal is 0
    /// gets XLarge diffuse on those device classes. For example, device ordinal 6 and type ordinal
    /// 0 read index 6, which is XLarge. A material type with ordinal 13 or more would read past
    /// index 233 and throw. Adding a device class needs a new column in every row of every table.
    /// </summary>
    static eTextureQuality[] c_arTrack01TextureQuality = new eTextureQuality[]{

        // Track01 qualities: one row per material type, one entry per device class
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.XLarge, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large};

    /// <summary>
    /// Quality table for track index 1, with the same 13 by 18 layout as the first track's table.
    /// Its paired material list has 14 entries, but the row count does not depend on that count:
    /// rows follow material types, not materials. All three road materials of this track read the
    /// same road-type row. Columns 4, 6, 12, 13, 14 and 17 of the first row are XLarge, so those
    /// device classes load diffuse maps for type ordinal 0 from the XLarge folder. Lightmap, blend
    /// and cube slots still come from the Large folder.
    /// </summary>
    static eTextureQuality[] c_arTrack02TextureQuality = new eTextureQuality[]{

        // Track02 qualities: one row per material type, one entry per device class
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.XLarge, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large};


    /// <summary>
    /// Quality table for track index 2, laid out as 13 rows of 18 device-class entries. It pairs
    /// with a 14-entry material list whose road entries each carry four texture names. For those
    /// entries, the lightmaps, alpha_textures and specular_cubemap rows of this table decide
    /// whether the extra slots are loaded. The road row itself only chooses the folder. A value
    /// changed in one row affects every material of that type on this track at once, never a single
    /// material.
    /// </summary>
    static eTextureQuality[] c_arTrack03TextureQuality = new eTextureQuality[]{

        // Track03 qualities: one row per material type, one entry per device class
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.XLarge, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large};

    /// <summary>
    /// Quality table for track index 3, first canyon track, 13 rows by 18 columns. Its material
    /// list has 12 entries and uses the ground type for three of them, so the ground row of this
    /// table sets their folders. For example, with device ordinal d and ground ordinal g, the entry
    /// read is d + g * 18. Keep the row order aligned with the eMaterialType ordinals: reordering
    /// that enum silently remaps every lookup here without any error.
    /// </summary>
    static eTextureQuality[] c_arTrack04TextureQuality = new eTextureQuality[]{

        // Track04 qualities: one row per material type, one entry per device class
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.XLarge, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large};

    /// <summary>
    /// Quality table for track index 4, 13 rows by 18 columns. Its paired material list has 13
    /// entries, including a background-type water material with two names. Only the main and
    /// lightmap slots exist for that material, since its name array has length 2. The specular and
    /// blend rows here therefore never affect it. The first row again carries the XLarge pattern at
    /// columns 4, 6, 12, 13, 14 and 17.
    /// </summary>
    static eTextureQuality[] c_arTrack05TextureQuality = new eTextureQuality[]{

        // Track05 qualities: one row per material type, one entry per device class
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.XLarge, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large};

    /// <summary>
    /// Quality table for track index 5, 13 rows by 18 columns, paired with an 11-entry material
    /// list. The canyon sky entry of this track has a single texture name, so for it only the
    /// sky-type row matters. It can pick XLarge, because XLarge is kept only for the _MainTex slot.
    /// Entries past column c_lastValidatedDeviceClass (13 to 17) are read at runtime by
    /// ApplyTrackQuality, but ValidateTextureExistance never checks them.
    /// </summary>
    static eTextureQuality[] c_arTrack06TextureQuality = new eTextureQuality[]{

        // Track06 qualities: one row per material type, one entry per device class
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.XLarge, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large};

    /// <summary>
    /// Quality table for track index 6, first SF track, 13 rows by 18 columns. Its paired list has
    /// 11 materials, two of them road-type with four names each. The entry for a road material's
    /// diffuse folder comes from the road row. Its lightmap, blend and cube folders come from the
    /// same road row capped at Large, while the lightmaps, alpha_textures and specular_cubemap rows
    /// only act as on/off switches for those slots.
    /// </summary>
    static eTextureQuality[] c_arTrack07TextureQuality = new eTextureQuality[]{

        // Track07 qualities: one row per material type, one entry per device class
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.XLarge, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large};

    /// <summary>
    /// Quality table for track index 7, 13 rows by 18 columns, paired with a 10-entry material list
    /// that includes a single-name fog material of background type. Each lookup is one array read
    /// with no bounds clamp, so a device class ordinal of 18 or more would land in the next row's
    /// columns rather than fail. Only the last row would throw when overrun.
    /// </summary>
    static eTextureQuality[] c_arTrack08TextureQuality = new eTextureQuality[]{

        // Track08 qualities: one row per material type, one entry per device class
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.XLarge, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large};

    /// <summary>
    /// Quality table for track index 8. Unlike the tables for the other tracks, its second row
    /// (material type ordinal 1) also has XLarge at columns 6, 13, 14 and 17, so that type's
    /// diffuse maps use the larger folder on those device classes here. For example, device ordinal
    /// 6 with type ordinal 1 reads index 6 + 1 * 18 = 24, which is XLarge. The paired list has 12
    /// materials, one road texture set typed as ground with only two names.
    /// </summary>
    static eTextureQuality[] c_arTrack09TextureQuality = new eTextureQuality[]{

        // Track09 qualities: one row per material type, one entry per device class
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.XLarge, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large};

    /// <summary>
    /// Quality table for track index 9, first Alps track, 13 rows by 18 columns. Its paired
    /// 13-entry list has two road materials with four names each and a glow material reusing
    /// another material's texture name. Both materials then resolve through the folder of their own
    /// type's row. The same texture file may be loaded from two different folders if those rows
    /// differ.
    /// </summary>
    static eTextureQuality[] c_arTrack10TextureQuality = new eTextureQuality[]{

        // Track10 qualities: one row per material type, one entry per device class
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.XLarge, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large};
    /// <summary>
    /// Quality table for track index 10, 13 rows by 18 columns, paired with a 10-entry material
    /// list. The sky entry here names a canyon sky texture. Its path is built exactly the same way
    /// and only depends on the sky-type row of this table. The declaration follows the previous
    /// table with no blank line, but each table is a separate array, and only its position in
    /// c_arTrackTextureQualities ties it to a track.
    /// </summary>
    static eTextureQuality[] c_arTrack11TextureQuality = new eTextureQuality[]{

        // Track11 qualities: one row per material type, one entry per device class
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.XLarge, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large};

    /// <summary>
    /// Quality table for track index 11, 13 rows by 18 columns, paired with a 13-entry material
    /// list. The list mixes snow and non-snow variants of the same surfaces. Each variant is its
    /// own material entry matched by name, but all variants of one type share one row here, so they
    /// always load from the same folder.
    /// </summary>
    static eTextureQuality[] c_arTrack12TextureQuality = new eTextureQuality[]{

        // Track12 qualities: one row per material type, one entry per device class
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.XLarge, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large};

    /// <summary>
    /// Quality table for track index 12, the Zurich track, 13 rows by 18 columns. Its 14-entry
    /// material list uses one shared lightmap name and three single-name light materials. The
    /// lights-type row therefore only chooses the diffuse folder for those three, while every
    /// two-name entry also depends on the lightmaps row staying something other than Removed.
    /// </summary>
    static eTextureQuality[] c_arTrack13TextureQuality = new eTextureQuality[]{

        // Track13 qualities: one row per material type, one entry per device class
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge, eTextureQuality.XLarge, eTextureQuality.XLarge, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.XLarge,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large,
        eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large, eTextureQuality.Large};

    /// <summary>
    /// Combined quality table indexed by track number, built from the per-track arrays declared
    /// above it. Because static initializers run in declaration order, those arrays must stay above
    /// this field or the slots would hold null. Its order must match c_arTrackMaterialQualities
    /// entry for entry. Otherwise a track would read another track's qualities while still using
    /// its own material list, with no error raised.
    /// </summary>
    static eTextureQuality[][] c_arTrackTextureQualities = new eTextureQuality[][]{
        c_arTrack01TextureQuality, // 0 Japan0
        c_arTrack02TextureQuality, // 1 Japan1
        c_arTrack03TextureQuality, // 2 Japan2
        c_arTrack04TextureQuality, // 3 Canyon0
        c_arTrack05TextureQuality, // 4 Canyon1
        c_arTrack06TextureQuality, // 5 Canyon2
        c_arTrack07TextureQuality, // 6 SF0
        c_arTrack08TextureQuality, // 7 SF1
        c_arTrack09TextureQuality, // 8 SF2
        c_arTrack10TextureQuality, // 9 Alps0
        c_arTrack11TextureQuality, // 10 Alps1
        c_arTrack12TextureQuality,  // 11 Alps2
        c_arTrack13TextureQuality  // 12 Zurich
        
    };
    #endregion QUALITY_TABLES

    #region SUPPORT_FUNCTIONS

    /// <summary>
    /// Reads one quality entry for a device class, material type and track. It gives no fallback,
    /// so bad ordinals or a bad track index surface as exceptions or as a silent read from the
    /// wrong row.
    /// </summary>
    static private eTextureQuality GetTextureQuality(eDeviceClass deviceClass, eMaterialType matType, int trackIdx){
        // Row-major index: the material type picks the row and the device class the column. For
        // example, device ordinal 4 with type ordinal 2 gives 4 + 2 * 18 = 40, the fifth entry of
        // the third row. Both enums are used by ordinal, so inserting a value in the middle of
        // either enum shifts every later lookup.
        int qualityIndex = (int)deviceClass + ((int)matType * c_numDeviceClassesInTable);
        // Track index 0-12 selects the flat table. Any other value throws from the array access
        // inside GetTrackTextureQualities.
        eTextureQuality[] qualities = GetTrackTextureQualities(trackIdx);
        // No bounds check on the combined index: a type ordinal of 13 or more throws
        // IndexOutOfRangeException. A device ordinal of 18 or more reads a neighbouring row
        // instead.
        return qualities[qualityIndex];
    }

    /// <summary>
    /// Turns the quality for a material's type into a folder name. The texture slot decides whether
    /// XLarge is allowed, so the same material can load its diffuse and lightmap from different
    /// folders.
    /// </summary>
    static private string GetTextureQualityFolder(eDeviceClass deviceClass, eMaterialType matType, int trackIdx, eMaterialTextureSlot texSlot){
        
        // The row used here is the material's own type (road, walls and so on), not the lightmaps
        // or specular rows. Those rows are consulted by the callers only to decide whether a slot
        // is loaded at all.
        eTextureQuality trackQuality = GetTextureQuality(deviceClass,matType,trackIdx);

        // Only the _MainTex slot may use XLarge. For example, a road material on a device column
        // holding XLarge gets its diffuse from the XLarge folder and its lightmap, blend and cube
        // textures from the Large folder. Any other quality, including Removed, passes through
        // unchanged to the name lookup below.
        if(trackQuality == eTextureQuality.XLarge && texSlot != eMaterialTextureSlot._MainTex){
            // Can only use XLARGE textures for diffuse as we don't have lightmaps nor cubemaps in xlarge
            return QUALITY_SPECS.GetTextureQualityFolderName(eTextureQuality.Large);
        }
        
        // QUALITY_SPECS maps the quality value to the folder segment used in every Resources path
        // built by GetTexturePath.
        return QUALITY_SPECS.GetTextureQualityFolderName(trackQuality);
    }
    
    
    /// <summary>
    /// Builds a Resources path "Textures/Tracks/&lt;folder&gt;/&lt;texture name&gt;" with no file
    /// extension, as Resources.Load expects, relative to a Resources folder.
    /// </summary>
    static private string GetTexturePath(eDeviceClass deviceClass, MaterialQuality matQual, int trackIdx, eMaterialTextureSlot texSlot){
        // The slot's ordinal indexes m_texNames directly. Callers guard with lengths above 1, 2
        // and 3 for the lightmap, blend and cube slots, so each name array must list the main,
        // lightmap, blend and cube names in that order. For example, the first Japan road entry on
        // a Large column yields the Large folder name followed by "/Japan_road_city" for _MainTex.
        // A name array shorter than the slot ordinal throws here.
        return "Textures/Tracks/" + GetTextureQualityFolder(deviceClass,matQual.m_materialType,trackIdx, texSlot) + "/" + matQual.m_texNames[(int)texSlot];
    }
    

    // Gets the MaterialQuality table based on the trackIdx
    static private MaterialQuality[] GetMaterialQuality(int trackIdx){
        // Returns the per-track material list by track index; an index outside 0-12 throws
        // IndexOutOfRangeException.
        return c_arTrackMaterialQualities[trackIdx];
    }
    
    // Gets the texturequality  for the track
    static private eTextureQuality[] GetTrackTextureQualities(int trackIdx){
        // Returns the flat quality table for the track; it must be the table at the same position
        // as the material list from GetMaterialQuality.
        return c_arTrackTextureQualities[trackIdx];
    }
    #endregion SUPPORT_FUNCTIONS

    #region PUBLIC_FUNCTIONS
    
    /// <summary>
    /// Editor or debug check that tries to load every texture path ApplyTrackQuality could build,
    /// for each track and for device classes from AndroidSlowDevice up to ordinal 12. It only logs:
    /// missing textures produce one error each, and the method never throws on a missing resource.
    /// </summary>
    public static void ValidateTextureExistance(){

        // Wall-clock start time, used only for the duration printed at the end.
        DateTime startTime = DateTime.Now;

        // Start marker so the errors of one run can be found between this line and the closing
        // marker in the console.
        Debug.Log("------------VALIDATING TEXTURES......----------");
        // Debug.LogException only writes the exception to the console with its stack trace.
        // Nothing is thrown, so the loops below always run after this message.
        Debug.LogException(new Exception("Validate texture existance code not addapted to new device. Please make sure it is adapted so we don't have indexation problems! Then, you can adapt NUMBER_OF_DEVICES_TO_VALIDATE."));
        // Device classes are walked by ordinal from AndroidSlowDevice through
        // c_lastValidatedDeviceClass inclusive. Columns 13-17 of the quality tables are never
        // checked, and any class with an ordinal below AndroidSlowDevice is skipped too.
        for(eDeviceClass deviceClass = eDeviceClass.AndroidSlowDevice; (int)deviceClass <= c_lastValidatedDeviceClass; ++deviceClass){
            // The 13 is fixed and must equal the length of both combined track tables. Adding a
            // track without raising it leaves the new track unchecked, and lowering the tables
            // below 13 would throw.
            for(int trackIdx = 0; trackIdx < 13; ++trackIdx){
                // Each material entry of the track is checked once per device class, so identical
                // paths, such as a shared lightmap, are loaded and reported repeatedly.
                MaterialQuality[] trackMaterialQualities = GetMaterialQuality(trackIdx);
                // Paths are checked in the list's order, and every missing file is reported
                // separately rather than stopping at the first.
                foreach(MaterialQuality matQ in trackMaterialQualities){
                    // The diffuse slot is always checked, for every entry, because every name
                    // array holds at least one name. It may resolve to the XLarge folder on the
                    // XLarge columns.
                    string texPath = GetTexturePath(deviceClass, matQ, trackIdx, eMaterialTextureSlot._MainTex);
                    
                    // Resources.Load returns null when no asset exists at that path; the asset
                    // loaded here is otherwise discarded.
                    if(Resources.Load(texPath) == null){
                        // The track index is cast to eTrack for readability, which assumes
                        // eTrack's ordinals follow the same 0-12 order as the tables.
                        Debug.LogError("track=" + (eTrack)trackIdx + " material=" + matQ.m_materialName + " Cannot find resource : " + texPath);
                    }
                    
                    // The lightmaps row acts as a switch: only the value Removed suppresses the
                    // check. The folder itself still comes from the material's own type row,
                    // capped at Large.
                    eTextureQuality lightmaps = GetTextureQuality(deviceClass, eMaterialType.lightmaps, trackIdx);
                    // Same condition as ApplyTrackQuality: a name array of length 1 (for example a
                    // sky entry) has no lightmap name, so nothing is checked.
                    if(1 < matQ.m_texNames.Length && lightmaps != eTextureQuality.Removed){
                        // Check texture for lightmap if it is available and present in the MaterialQuality table
                        texPath = GetTexturePath(deviceClass, matQ, trackIdx, eMaterialTextureSlot._Lightmap);
                        
                        // A missing lightmap is logged with the same message format as a missing
                        // diffuse, so the path shown is the only way to tell the slot apart.
                        if(Resources.Load(texPath) == null){
                            // Reports the track, the material name from the table and the full
                            // path that was tried.
                            Debug.LogError("track=" + (eTrack)trackIdx + " material=" + matQ.m_materialName + " Cannot find resource : " + texPath);
                        }
                    }
                    
                    // Alpha_textures row gates the blend slot the same way: only Removed skips it.
                    eTextureQuality alpha_textures = GetTextureQuality(deviceClass, eMaterialType.alpha_textures, trackIdx);
                    // Only entries with at least three names, the four-name road entries in the
                    // shown tables, reach this check.
                    if(2 < matQ.m_texNames.Length && alpha_textures != eTextureQuality.Removed){
                        // Check Alphamap/blendmap if it is available and present in the MaterialQuality table
                        texPath = GetTexturePath(deviceClass, matQ, trackIdx, eMaterialTextureSlot._BlendTex);
                        
                        // The blend path uses the Large folder whenever the type row says XLarge,
                        // since only _MainTex may use XLarge.
                        if(Resources.Load(texPath) == null){
                            // Same report format as the other slots, naming the material as listed
                            // in the table.
                            Debug.LogError("track=" + (eTrack)trackIdx + " material=" + matQ.m_materialName + " Cannot find resource : " + texPath);
                        }
                    }
                    
                    // Specular_cubemap row gates the cube slot; the value read is used only to
                    // compare with Removed.
                    eTextureQuality specular_cubemap = GetTextureQuality(deviceClass, eMaterialType.specular_cubemap, trackIdx);
                    // Requires a fourth name. Entries with exactly three names would get a blend
                    // check here but no cube check.
                    if(3 < matQ.m_texNames.Length && specular_cubemap != eTextureQuality.Removed){
                        // Check Specmap/Cubemap if it is available and present in the MaterialQuality table
                        texPath = GetTexturePath(deviceClass, matQ, trackIdx, eMaterialTextureSlot._Cube);
                        
                        // Checked with the same non-null test as the others; the asset type is not
                        // inspected, so a file of another type at that path still passes.
                        if(Resources.Load(texPath) == null){
                            // Final per-slot report for the cube texture of this material, device
                            // class and track.
                            Debug.LogError("track=" + (eTrack)trackIdx + " material=" + matQ.m_materialName +" Cannot find resource : " + texPath);
                        }
                    }
                }
            }
        }

        // Elapsed time printed in seconds: milliseconds divided by 1000, for example 2500 ms
        // prints as 2.5s.
        Debug.Log("------------VALIDATING TEXTURES DONE!----------\nTime:" + ((float)(DateTime.Now - startTime).TotalMilliseconds / 1000.0f) + "s");
    }

    /// <summary>
    /// Clones each material on the track that matches a table entry by name, swaps in textures from
    /// the folders for deviceClass, and assigns the clone to every matching renderer. One clone per
    /// table entry is shared by all renderers using that material. Renderers whose material name is
    /// not in the table are left untouched.
    /// </summary>
    public static void ApplyTrackQuality(eDeviceClass deviceClass, ref GameObject trackRootNode, int trackIdx){
        // The track index must be 0-12; any other value throws before any renderer is changed.
        MaterialQuality[] trackMaterialQualities = GetMaterialQuality(trackIdx);
        // Cache parallel to the material list: slot i holds the clone for entry i once a renderer
        // first matches it, and stays null otherwise.
        Material[] arMaterials = new Material[trackMaterialQualities.Length];

        // GetComponentsInChildren without arguments includes the root but skips inactive objects,
        // so renderers under disabled children keep their original materials.
        Renderer[] arRenderes = trackRootNode.GetComponentsInChildren<Renderer>();
        // Renderers are visited one at a time. The first renderer that matches an entry pays for
        // the clone and texture loads, and later matches reuse that clone.
        foreach(Renderer ren in arRenderes){
            bool traverseFurther = false;

            // Entries are tried in the list's order, and the first name match wins.
            for(int matQualIdx = 0; matQualIdx < trackMaterialQualities.Length; ++matQualIdx){
                // Local copy of the entry whose name and texture names drive the loads below.
                MaterialQuality matQ = trackMaterialQualities[matQualIdx];
                // The comparison uses the renderer's sharedMaterial, which is its first material
                // slot only, so other slots of a multi-material renderer are never matched or
                // replaced. Both names are lowercased, making the match case-insensitive.
                // Renderers without a material fail the first check and are skipped.
                if((ren.sharedMaterial) && ren.sharedMaterial.name.ToLower() == matQ.m_materialName.ToLower()){
                    traverseFurther = true;
                    // Unity's bool conversion is false for null, so only the first matching
                    // renderer builds the clone and loads textures for this entry.
                    if(!arMaterials[matQualIdx]){
                        // The clone starts with all properties of the renderer's current material,
                        // so textures not replaced below keep their existing values.
                        arMaterials[matQualIdx] = new Material(ren.sharedMaterial);
                        // The clone keeps the source name, so a later name comparison, for example
                        // a repeat call on the same root, still matches this entry.
                        arMaterials[matQualIdx].name = ren.sharedMaterial.name;
                        // Road-type entries switch shader before any texture is set.
                        if(matQ.m_materialType == eMaterialType.road){
                            // The shader name comes from QUALITY_SPECS. Because this runs first,
                            // the HasProperty checks below test the new shader's properties, not
                            // the original's.
                            arMaterials[matQualIdx].shader = Shader.Find(QUALITY_SPECS.GetTrackRoadShader());
                        }

                        // Textures are only assigned to properties the clone's shader declares, so
                        // a missing slot in the shader skips its load entirely.
                        if(arMaterials[matQualIdx].HasProperty("_MainTex")){
                            // Diffuse path, which may point to the XLarge folder on device classes
                            // whose type entry is XLarge.
                            string texPath = GetTexturePath(deviceClass, matQ, trackIdx, eMaterialTextureSlot._MainTex);
                            // The as cast yields null both for a missing file and for an asset
                            // that is not a Texture.
                            Texture tex = Resources.Load(texPath) as Texture;
                            // Unity's bool conversion on the texture; false means nothing usable
                            // was loaded.
                            if(tex){
                                // Replaces the diffuse texture on the clone only, so the original
                                // material asset keeps its texture.
                                arMaterials[matQualIdx].SetTexture("_MainTex", tex);
                            } else{
                                // On failure the clone keeps the texture copied from the original
                                // material. The warning passes the renderer's GameObject as
                                // context so the console entry selects it.
                                Debug.LogWarning("Cannot find texture : " + texPath, ren.transform.gameObject);
                            }
                        }
                        
                        // Lightmap handling needs both the shader property and a second name in
                        // the table entry.
                        if(arMaterials[matQualIdx].HasProperty("_LightMap")){
                            // Load lightmap if it is available and present in the MaterialQuality table
                            eTextureQuality lightmaps = GetTextureQuality(deviceClass, eMaterialType.lightmaps, trackIdx);
                            // The lightmaps row acts only as an on/off switch here; the folder
                            // comes from the material's own type row, capped at Large.
                            if(1 < matQ.m_texNames.Length && lightmaps != eTextureQuality.Removed){
                                
                                // Path for name index 1, built through the same folder rule as the
                                // diffuse but never using XLarge.
                                string texPath = GetTexturePath(deviceClass, matQ, trackIdx, eMaterialTextureSlot._Lightmap);
                                // Loaded synchronously; every slot on the first matching renderer
                                // blocks in the same way.
                                Texture tex = Resources.Load(texPath) as Texture;
                                // Assigns only when a Texture was actually loaded.
                                if(tex){
                                    // Sets the shader's _LightMap property on the shared clone.
                                    arMaterials[matQualIdx].SetTexture("_LightMap", tex);
                                } else{
                                    // The existing lightmap copied from the original material
                                    // stays in place when loading fails.
                                    Debug.LogWarning("Cannot find LightMap : " + texPath, ren.transform.gameObject);
                                }
                            }
                        }

                        // Blend texture is considered only when the shader exposes _BlendTex.
                        if(arMaterials[matQualIdx].HasProperty("_BlendTex")){
                            // Alpha_textures row decides whether the blend slot is loaded; only
                            // the value Removed turns it off.
                            eTextureQuality alpha_textures = GetTextureQuality(deviceClass, eMaterialType.alpha_textures, trackIdx);
                            // Needs a third name; two-name entries such as buildings or ground
                            // materials never reach this.
                            if(2 < matQ.m_texNames.Length && alpha_textures != eTextureQuality.Removed){
                                // Load Alphamap/blendmap if it is available and present in the MaterialQuality table
                                string texPath = GetTexturePath(deviceClass, matQ, trackIdx, eMaterialTextureSlot._BlendTex);
                                // Loads from the Large folder when the type row says XLarge, since
                                // XLarge is limited to _MainTex.
                                Texture tex = Resources.Load(texPath) as Texture;
                                // A missing or wrongly typed asset leaves the copied blend texture
                                // unchanged.
                                if(tex){
                                    // Applies the blend map to the clone shared by all renderers
                                    // of this entry.
                                    arMaterials[matQualIdx].SetTexture("_BlendTex", tex);
                                } else{
                                    // Warning uses the same wording as the diffuse case; the path
                                    // identifies the slot.
                                    Debug.LogWarning("Cannot find texture : " + texPath, ren.transform.gameObject);
                                }
                            }
                        }
                        
                        // Cube slot is considered only when the shader declares _Cube.
                        if(arMaterials[matQualIdx].HasProperty("_Cube")){
                            // Specular_cubemap row gates this slot; only the value Removed skips
                            // the load.
                            eTextureQuality specular_cubemap = GetTextureQuality(deviceClass, eMaterialType.specular_cubemap, trackIdx);
                            // Requires a fourth name, so only the four-name road entries in the
                            // shown tables can set a cube texture.
                            if(3 < matQ.m_texNames.Length && specular_cubemap != eTextureQuality.Removed){
                                // Load Specmap/Cubemap if it is available and present in the MaterialQuality table
                                string texPath = GetTexturePath(deviceClass, matQ, trackIdx, eMaterialTextureSlot._Cube);
                                // As elsewhere, the as cast turns a non-Texture asset into null.
                                Texture tex = Resources.Load(texPath) as Texture;
                                // Only a successfully loaded texture replaces the copied value.
                                if(tex){
                                    // Sets _Cube on the clone; all renderers matched to this entry
                                    // see it.
                                    arMaterials[matQualIdx].SetTexture("_Cube", tex);
                                } else{
                                    // On failure the clone keeps whatever cube texture the
                                    // original material had.
                                    Debug.LogWarning("Cannot find CubeMap : " + texPath, ren.transform.gameObject);
                                } 
                            }
                        }
                    }
                    
                    // Every matching renderer, including later ones that skip the load block, gets
                    // the same clone. A later change to that material therefore shows on all of
                    // them.
                    ren.sharedMaterial = arMaterials[matQualIdx];
                    // Stops at the first matching entry, so a second entry with the same name
                    // ignoring case would never be applied.
                    break;
                }
            }
        }
    }
    #endregion PUBLIC_FUNCTIONS
}
