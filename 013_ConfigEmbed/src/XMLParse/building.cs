namespace ALIpcClient_2026.XMLParse
{
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.bralabex.com")]
    public enum buildingTypeEnum {
        
        AutomotiveFacility,
        
        ConventionCenter,
        
        Courthouse,
        
        DataCenter,
        
        DiningBarLoungeOrLeisure,
        
        DiningCafeteriaFastFood,
        
        DiningFamily,
        
        Dormitory,
        
        ExerciseCenter,
        
        FireStation,
        
        Gymnasium,
        
        HospitalOrHealthcare,
        
        Hotel,
        
        Library,
        
        Manufacturing,
        
        Motel,
        
        MotionPictureTheatre,
        
        MultiFamily,
        
        Museum,
        
        Office,
        
        ParkingGarage,
        
        Penitentiary,
        
        PerformingArtsTheater,
        
        PoliceStation,
        
        PostOffice,
        
        ReligiousBuilding,
        
        Retail,
        
        SchoolOrUniversity,
        
        SingleFamily,
        
        SportsArena,
        
        TownHall,
        
        Transportation,
        
        Unknown,
        
        Warehouse,
        
        Workshop,
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.8.3928.0")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.bralabex.com")]
    public enum projectPhaseEnum {
        
        Existing,
        
        Newconstruction,
        
        Unknown,
    }
}
