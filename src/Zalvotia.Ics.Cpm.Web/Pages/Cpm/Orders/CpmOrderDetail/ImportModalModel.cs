/*
 * Imports order detail rows for one order from an uploaded Excel workbook shown in a modal. The
 * GET handler loads the order so the form carries its id and code. The POST handler copies the
 * upload into memory, GetRecord parses the first sheet into detail DTOs through GetCellString and
 * GetCellNumeric, and each DTO then goes to the detail service. GetRecord creates any component
 * type named in the sheet but not yet stored before it returns, so those types exist before any
 * row is imported. Each row's order id comes from the posted ViewModel, not from the OrderId
 * property.
 */
using Zalvotia.Ics.Cpm.Enums;
using Zalvotia.Ics.Cpm.InventoryManagement;
using Zalvotia.Ics.Cpm.InventoryManagement.Dtos;
using Zalvotia.Ics.Cpm.Orders;
using Zalvotia.Ics.Cpm.Orders.Dtos;
using Zalvotia.Ics.Cpm.Web.Pages.Cpm.Orders.CpmOrderDetail.ViewModels;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Volo.Abp.Application.Dtos;

namespace Zalvotia.Ics.Cpm.Web.Pages.Cpm.Orders.CpmOrderDetail
{

    [Authorize]
    public class ImportModalModel : CpmPageModel
    {
        [HiddenInput]
        [BindProperty(SupportsGet = true)]
        public Guid OrderId { get; set; }

        [BindProperty]
        [DataType(DataType.Upload)]
        [Display(Name = "CpmOrderDetailUploadFile")]
        public IFormFile UploadFile { get; set; }

        [BindProperty]
        public ImportCpmOrderDetailViewModel ViewModel { get; set; }

        private readonly Zalvotia.Ics.Cpm.Orders.ICpmOrderDetailAppService _service;
        private readonly Zalvotia.Ics.Cpm.Orders.ICpmOrderAppService _orderService;
        private readonly ILogger<ImportModalModel> _logger;
        private readonly ICpmNewComponentTypeAppService _newComponentTypeService;

        public ImportModalModel(
            Zalvotia.Ics.Cpm.Orders.ICpmOrderDetailAppService service,
             Zalvotia.Ics.Cpm.Orders.ICpmOrderAppService orderService,
              ICpmNewComponentTypeAppService newComponentTypeService,
            ILogger<ImportModalModel> logger)
        {
            _service = service;
            _orderService = orderService;
            _newComponentTypeService = newComponentTypeService;
            _logger = logger;
        }

        /// <summary>
        /// Fills the ViewModel from the stored order; the OrderId and OrderCode set here are what
        /// the modal form posts back as ViewModel.
        /// </summary>
        public virtual async Task OnGetAsync()
        {
            var order = await _orderService.GetAsync(OrderId);
            ViewModel = new ImportCpmOrderDetailViewModel();
            ViewModel.OrderId = order.Id;
            ViewModel.OrderCode = order.Code;
        }
        public virtual async Task<IActionResult> OnPostAsync()
        {
            _logger.LogInformation("OnPostAsync()");

            List<CreateCpmOrderDetailDto> Records = new List<CreateCpmOrderDetailDto>();
            // The whole upload is read into a byte buffer and wrapped in a MemoryStream, so the
            // workbook parser works on an in-memory copy.
            var buf = await UploadFile.GetAllBytesAsync();
            using (MemoryStream ms = new MemoryStream(buf))
            {
                // The extension check ignores case and needs ".xlsx" after the first character; any
                // other name is parsed as the older binary .xls format.
                Records = await GetRecord(ms, UploadFile.FileName.IndexOf(".xlsx", StringComparison.OrdinalIgnoreCase) > 0);
            }
            // Records are imported one at a time in sheet order, each awaited before the next
            // starts.
            foreach (var Record in Records)
            {
                await _service.ImportCreateAndCreateComponents(Record);
            }

            // Returns HTTP 204 with no body.
            return NoContent();
        }

        /// <summary>
        /// Parses the first sheet. Each row after the first three has column 0 as its type, and
        /// that type carries down until another non-empty one appears: rows ("Wall","W1"),
        /// ("","W2"), ("Beam","B1") get the types Wall, Wall and Beam.
        /// </summary>
        private async Task<List<CreateCpmOrderDetailDto>> GetRecord(System.IO.Stream stream, bool isXlsx)
        {
            //紀錄NewComponentType
            List<string> importNewComponentTypes = new List<string>();
            //如果不存在的話建立新類別
            IWorkbook workbook;
            if (isXlsx)
            {
                workbook = new XSSFWorkbook(stream);
            }
            else
            {
                workbook = new HSSFWorkbook(stream);
            }

            List<CreateCpmOrderDetailDto> Records = new List<CreateCpmOrderDetailDto>();

            ISheet sheet = workbook.GetSheetAt(0);
            var rows = sheet.GetRowEnumerator();

            int index = 0;
            string newComponentType = "";
            while (rows.MoveNext())
            {
                // index grows on every row, so the rows at positions 0, 1 and 2 fail this test and
                // the fourth row is the first one read.
                if (index++ >= 3)
                {
                    var row = (IRow)rows.Current;

                    // A row whose Cells collection does not hold exactly eight cells is skipped
                    // whole, and its column 0 type is not recorded.
                    if (row.Cells.Count == 8)
                    {
                        string Code = GetCellString(row, 1);
                        if (!string.IsNullOrEmpty(Code))
                        {
                            //不為null時，取得新構件類別
                            string NewComponentType = GetCellString(row, 0);
                            if (!string.IsNullOrEmpty(NewComponentType))
                            {
                                newComponentType = NewComponentType;
                                // The type is stored untrimmed here but deduplicated, compared
                                // and created trimmed, so " Wall" and "Wall" become one type.
                                importNewComponentTypes.Add(NewComponentType);
                            }

                            var item = new CreateCpmOrderDetailDto();
                            item.OrderId = ViewModel.OrderId;
                            item.NewComponentType = newComponentType;
                            item.Code = Code;
                            item.Size = GetCellString(row, 2);
                            // Convert.ToInt32 rounds the double to the nearest integer, with
                            // halves going to even: 2.5 becomes 2 and 3.5 becomes 4.
                            item.Count = Convert.ToInt32(GetCellNumeric(row, 3));
                            item.CubicMeter = Convert.ToSingle(GetCellNumeric(row, 4));
                            item.Sling = GetCellString(row, 5);
                            item.Concrete = GetCellString(row, 6);
                            item.Feature = GetCellString(row, 7);
                            item.Remark = "";
                            // A row with a count of zero or less is dropped, but its column 0 type
                            // was already recorded and is still created.
                            if (item.Count > 0)
                            {
                                Records.Add(item);
                            }
                        }
                    }
                }
            }

            // This runs after the whole sheet is parsed, so new types are created before
            // OnPostAsync imports any record.
            await CreateNoExistNewComponentType(importNewComponentTypes);
            return Records;
        }

        /// <summary>
        /// Reads all stored types once. Each trimmed name with no exact, case-sensitive match on
        /// Text is created, with a new random GUID string as its code.
        /// </summary>
        private async Task CreateNoExistNewComponentType(List<string> importNewComponentTypes)
        {
            ListResultDto<CpmNewComponentTypeDto> newComponentTypeList = await _newComponentTypeService.GetAllListAsync();
            // Distinct runs after trimming, so values differing only in spaces are created once.
            List<string> deduplicatedList = importNewComponentTypes.Select(p => p.Trim()).Distinct().ToList();
            foreach (string item in deduplicatedList)
            {
                var newComponentTypeItem = newComponentTypeList.Items.FirstOrDefault(p => p.Text == item.Trim());
                if (newComponentTypeItem is null)
                    await _newComponentTypeService.CreateAsync(
                        new CreateCpmNewComponentTypeDto()
                        {
                            Text = item.Trim(),
                            Code = Guid.NewGuid().ToString()
                        }
                    );
            }
        }

        /// <summary>
        /// Returns "" for a missing cell and StringCellValue for every non-numeric cell type. A
        /// numeric cell gives the double's ToString text in the current culture, so 3 gives "3".
        /// </summary>
        private string GetCellString(IRow row, int cellnum)
        {
            var cell = row.GetCell(cellnum);
            if (cell == null)
                return "";
            var cellType = cell.CellType;
            if (cellType == CellType.Numeric)
            {
                return cell.NumericCellValue.ToString();
            }
            else
            {
                return cell.StringCellValue;
            }
        }

        private double GetCellNumeric(IRow row, int cellnum)
        {
            var cell = row.GetCell(cellnum);
            try
            {
                if (cell != null)
                {
                    switch (cell.CellType)
                    {
                        case CellType.Numeric:
                            return cell.NumericCellValue;
                        case CellType.String:
                            return Convert.ToDouble(cell.StringCellValue);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            return 0;
        }
    }
}
