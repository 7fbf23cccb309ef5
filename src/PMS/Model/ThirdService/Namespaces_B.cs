// Namespaces that the code only imports (no type of theirs is used)
namespace PMS.Model.BaseResponse { }
namespace PMS.Model.SHLZJ { }
namespace PMS.Model.BaseDataInInfo { }
namespace PMS.Model.BC.Communication.TSDeal { }
namespace PMS.Bussiness.ThirdService.BlackCat { }
