namespace CalvaLin.BusinessEntities
{
    /// <summary>
    /// Module ids the plug-ins give to the host
    /// </summary>
    public enum Modules
    {
        CUSTOMERMAIN = 1,
        CurrencyModuleId = 2,
        DepartmentModuleId = 3,
        MachineAndPreventiveMaintenancePlan = 4,
        ModuleModuleId = 5
    }
}
