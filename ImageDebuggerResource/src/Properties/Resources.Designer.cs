namespace ImageDebuggerResource.Properties {
    /// <summary>
    ///   指定した型厳密リソース クラス。
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   このクラスによって使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ImageDebuggerResource.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   型厳密なこのリソース クラスを使用して、すべての検索リソースの Thread の CurrentUICulture プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string Button_AddWithArrow {
            get {
                return ResourceManager.GetString("Button_AddWithArrow", resourceCulture);
            }
        }
        
        public static string Button_Cancel {
            get {
                return ResourceManager.GetString("Button_Cancel", resourceCulture);
            }
        }
        
        public static string Button_CheckAll {
            get {
                return ResourceManager.GetString("Button_CheckAll", resourceCulture);
            }
        }
        
        public static string Button_Close {
            get {
                return ResourceManager.GetString("Button_Close", resourceCulture);
            }
        }
        
        public static string Button_Delete {
            get {
                return ResourceManager.GetString("Button_Delete", resourceCulture);
            }
        }
        
        public static string Button_Edit {
            get {
                return ResourceManager.GetString("Button_Edit", resourceCulture);
            }
        }
        
        public static string Button_No {
            get {
                return ResourceManager.GetString("Button_No", resourceCulture);
            }
        }
        
        public static string Button_Ok {
            get {
                return ResourceManager.GetString("Button_Ok", resourceCulture);
            }
        }
        
        public static string Button_ShutDown {
            get {
                return ResourceManager.GetString("Button_ShutDown", resourceCulture);
            }
        }
        
        public static string Button_UnCheckAll {
            get {
                return ResourceManager.GetString("Button_UnCheckAll", resourceCulture);
            }
        }
        
        public static string Button_Yes {
            get {
                return ResourceManager.GetString("Button_Yes", resourceCulture);
            }
        }
        
        public static string DataKey_Text_DataNameSeparator {
            get {
                return ResourceManager.GetString("DataKey_Text_DataNameSeparator", resourceCulture);
            }
        }
        
        public static string Explanation_BrightnessRange {
            get {
                return ResourceManager.GetString("Explanation_BrightnessRange", resourceCulture);
            }
        }
        
        public static string Explanation_DifferenceColorMap {
            get {
                return ResourceManager.GetString("Explanation_DifferenceColorMap", resourceCulture);
            }
        }
        
        public static string Explanation_DifferenceImageSummary {
            get {
                return ResourceManager.GetString("Explanation_DifferenceImageSummary", resourceCulture);
            }
        }
        
        public static string Explanation_Graph {
            get {
                return ResourceManager.GetString("Explanation_Graph", resourceCulture);
            }
        }
        
        public static string Explanation_ImageProcess {
            get {
                return ResourceManager.GetString("Explanation_ImageProcess", resourceCulture);
            }
        }
        
        public static string Explanation_ImageSummary {
            get {
                return ResourceManager.GetString("Explanation_ImageSummary", resourceCulture);
            }
        }
        
        public static string Explanation_RegionSelect {
            get {
                return ResourceManager.GetString("Explanation_RegionSelect", resourceCulture);
            }
        }
        
        public static string Header_CustomizeLayout {
            get {
                return ResourceManager.GetString("Header_CustomizeLayout", resourceCulture);
            }
        }
        
        public static string Header_ImageSidebar {
            get {
                return ResourceManager.GetString("Header_ImageSidebar", resourceCulture);
            }
        }
        
        public static string Header_ShowDifference {
            get {
                return ResourceManager.GetString("Header_ShowDifference", resourceCulture);
            }
        }
        
        public static string Header_SynchronizeView {
            get {
                return ResourceManager.GetString("Header_SynchronizeView", resourceCulture);
            }
        }
        
        public static string ImageProcess_Category_Compare {
            get {
                return ResourceManager.GetString("ImageProcess_Category_Compare", resourceCulture);
            }
        }
        
        public static string ImageProcess_Category_Filter {
            get {
                return ResourceManager.GetString("ImageProcess_Category_Filter", resourceCulture);
            }
        }
        
        public static string ImageProcess_Category_Geometry {
            get {
                return ResourceManager.GetString("ImageProcess_Category_Geometry", resourceCulture);
            }
        }
        
        public static string ImageProcess_Category_GetInformation {
            get {
                return ResourceManager.GetString("ImageProcess_Category_GetInformation", resourceCulture);
            }
        }
        
        public static string ImageProcess_Category_Initialize {
            get {
                return ResourceManager.GetString("ImageProcess_Category_Initialize", resourceCulture);
            }
        }
        
        public static string ImageProcess_Category_Logical {
            get {
                return ResourceManager.GetString("ImageProcess_Category_Logical", resourceCulture);
            }
        }
        
        public static string ImageProcess_Category_Mathematical {
            get {
                return ResourceManager.GetString("ImageProcess_Category_Mathematical", resourceCulture);
            }
        }
        
        public static string ImageProcess_Category_Normalize {
            get {
                return ResourceManager.GetString("ImageProcess_Category_Normalize", resourceCulture);
            }
        }
        
        public static string ImageProcess_Category_TypeConvert {
            get {
                return ResourceManager.GetString("ImageProcess_Category_TypeConvert", resourceCulture);
            }
        }
        
        public static string ImageProcess_CategoryMorphology {
            get {
                return ResourceManager.GetString("ImageProcess_CategoryMorphology", resourceCulture);
            }
        }
        
        public static string ImageProcess_Method_Abs {
            get {
                return ResourceManager.GetString("ImageProcess_Method_Abs", resourceCulture);
            }
        }
        
        public static string ImageProcess_Method_AbsDiff {
            get {
                return ResourceManager.GetString("ImageProcess_Method_AbsDiff", resourceCulture);
            }
        }
        
        public static string ImageProcess_Method_Add {
            get {
                return ResourceManager.GetString("ImageProcess_Method_Add", resourceCulture);
            }
        }
        
        public static string ImageProcess_Method_AddWeighted {
            get {
                return ResourceManager.GetString("ImageProcess_Method_AddWeighted", resourceCulture);
            }
        }
        
        public static string ImageProcess_Method_AlignPosition {
            get {
                return ResourceManager.GetString("ImageProcess_Method_AlignPosition", resourceCulture);
            }
        }
        
        public static string ImageProcess_Method_BilateralFilter {
            get {
                return ResourceManager.GetString("ImageProcess_Method_BilateralFilter", resourceCulture);
            }
        }
        
        public static string ImageProcess_Method_BitwiseAnd {
            get {
                return ResourceManager.GetString("ImageProcess_Method_BitwiseAnd", resourceCulture);
            }
        }
        
        public static string ImageProcess_Method_BitwiseNot {
            get {
                return ResourceManager.GetString("ImageProcess_Method_BitwiseNot", resourceCulture);
            }
        }
        
        public static string ImageProcess_Method_BitwiseOr {
            get {
                return ResourceManager.GetString("ImageProcess_Method_BitwiseOr", resourceCulture);
            }
        }
        
        public static string ImageProcess_Method_BitwiseXor {
            get {
                return ResourceManager.GetString("ImageProcess_Method_BitwiseXor", resourceCulture);
            }
        }
        
        public static string ImageProcess_Method_Blur {
            get {
                return ResourceManager.GetString("ImageProcess_Method_Blur", resourceCulture);
            }
        }
        
        public static string ImageProcess_Method_Compare {
            get {
                return ResourceManager.GetString("ImageProcess_Method_Compare", resourceCulture);
            }
        }
        
        public static string ImageProcess_Method_ConvertTo {
            get {
                return ResourceManager.GetString("ImageProcess_Method_ConvertTo", resourceCulture);
            }
        }
        
        public static string ImageProcess_Method_CopyAndSetTo {
            get {
                return ResourceManager.GetString("ImageProcess_Method_CopyAndSetTo", resourceCulture);
            }
        }
        
        public static string ImageProcess_Method_CopyReference {
            get {
                return ResourceManager.GetString("ImageProcess_Method_CopyReference", resourceCulture);
            }
        }
        
        public static string ImageProcess_Method_CreateNew {
            get {
                return ResourceManager.GetString("ImageProcess_Method_CreateNew", resourceCulture);
            }
        }
        
        public static string ImageProcess_Method_Crop {
            get {
                return ResourceManager.GetString("ImageProcess_Method_Crop", resourceCulture);
            }
        }
        
        public static string ImageProcess_Method_CvtColor {
            get {
                return ResourceManager.GetString("ImageProcess_Method_CvtColor", resourceCulture);
            }
        }
        
        public static string ImageProcess_Method_Dilate {
            get {
                return ResourceManager.GetString("ImageProcess_Method_Dilate", resourceCulture);
            }
        }
        
        public static string ImageProcess_Method_Divide {
            get {
                return ResourceManager.GetString("ImageProcess_Method_Divide", resourceCulture);
            }
        }
        
        public static string ImageProcess_Method_Erode {
            get {
                return ResourceManager.GetString("ImageProcess_Method_Erode", resourceCulture);
            }
        }
        
        public static string ImageProcess_Method_Exp {
            get {
                return ResourceManager.GetString("ImageProcess_Method_Exp", resourceCulture);
            }
        }
        
        public static string ImageProcess_Method_Flip {
            get {
                return ResourceManager.GetString("ImageProcess_Method_Flip", resourceCulture);
            }
        }
        
        public static string ImageProcess_Method_GaussianBlur {
            get {
                return ResourceManager.GetString("ImageProcess_Method_GaussianBlur", resourceCulture);
            }
        }
        
        public static string ImageProcess_Method_Log {
            get {
                return ResourceManager.GetString("ImageProcess_Method_Log", resourceCulture);
            }
        }
        
        public static string ImageProcess_Method_MedianBlur {
            get {
                return ResourceManager.GetString("ImageProcess_Method_MedianBlur", resourceCulture);
            }
        }
        
        public static string ImageProcess_Method_Multiply {
            get {
                return ResourceManager.GetString("ImageProcess_Method_Multiply", resourceCulture);
            }
        }
        
        public static string ImageProcess_Method_NormalizeBrightness {
            get {
                return ResourceManager.GetString("ImageProcess_Method_NormalizeBrightness", resourceCulture);
            }
        }
        
        public static string ImageProcess_Method_Pow {
            get {
                return ResourceManager.GetString("ImageProcess_Method_Pow", resourceCulture);
            }
        }
        
        public static string ImageProcess_Method_Resize {
            get {
                return ResourceManager.GetString("ImageProcess_Method_Resize", resourceCulture);
            }
        }
        
        public static string ImageProcess_Method_Rotate {
            get {
                return ResourceManager.GetString("ImageProcess_Method_Rotate", resourceCulture);
            }
        }
        
        public static string ImageProcess_Method_Sqrt {
            get {
                return ResourceManager.GetString("ImageProcess_Method_Sqrt", resourceCulture);
            }
        }
        
        public static string ImageProcess_Method_Subtract {
            get {
                return ResourceManager.GetString("ImageProcess_Method_Subtract", resourceCulture);
            }
        }
        
        public static string ImageProcess_Method_Threshold {
            get {
                return ResourceManager.GetString("ImageProcess_Method_Threshold", resourceCulture);
            }
        }
        
        public static string ImageProcess_Method_Translate {
            get {
                return ResourceManager.GetString("ImageProcess_Method_Translate", resourceCulture);
            }
        }
        
        public static string ImageProcess_Parameter_ByKernelSize {
            get {
                return ResourceManager.GetString("ImageProcess_Parameter_ByKernelSize", resourceCulture);
            }
        }
        
        public static string ImageProcess_Parameter_ByMaskImage {
            get {
                return ResourceManager.GetString("ImageProcess_Parameter_ByMaskImage", resourceCulture);
            }
        }
        
        public static string ImageProcess_Parameter_ByRoi {
            get {
                return ResourceManager.GetString("ImageProcess_Parameter_ByRoi", resourceCulture);
            }
        }
        
        public static string ImageProcess_Parameter_BySigma {
            get {
                return ResourceManager.GetString("ImageProcess_Parameter_BySigma", resourceCulture);
            }
        }
        
        public static string ImageProcess_Parameter_BySigmaAndKernelSize {
            get {
                return ResourceManager.GetString("ImageProcess_Parameter_BySigmaAndKernelSize", resourceCulture);
            }
        }
        
        public static string ImageProcess_Parameter_BySigmaXy {
            get {
                return ResourceManager.GetString("ImageProcess_Parameter_BySigmaXy", resourceCulture);
            }
        }
        
        public static string ImageProcess_Parameter_BySize {
            get {
                return ResourceManager.GetString("ImageProcess_Parameter_BySize", resourceCulture);
            }
        }
        
        public static string ImageProcess_Parameter_BySizeWh {
            get {
                return ResourceManager.GetString("ImageProcess_Parameter_BySizeWh", resourceCulture);
            }
        }
        
        public static string ImageProcess_Parameter_Image {
            get {
                return ResourceManager.GetString("ImageProcess_Parameter_Image", resourceCulture);
            }
        }
        
        public static string ImageProcess_Parameter_Scalar {
            get {
                return ResourceManager.GetString("ImageProcess_Parameter_Scalar", resourceCulture);
            }
        }
        
        public static string ImageProcess_Parameter_Value {
            get {
                return ResourceManager.GetString("ImageProcess_Parameter_Value", resourceCulture);
            }
        }
        
        public static string Menu_About {
            get {
                return ResourceManager.GetString("Menu_About", resourceCulture);
            }
        }
        
        public static string Menu_Clear {
            get {
                return ResourceManager.GetString("Menu_Clear", resourceCulture);
            }
        }
        
        public static string Menu_Exit {
            get {
                return ResourceManager.GetString("Menu_Exit", resourceCulture);
            }
        }
        
        public static string Menu_File {
            get {
                return ResourceManager.GetString("Menu_File", resourceCulture);
            }
        }
        
        public static string Menu_Help {
            get {
                return ResourceManager.GetString("Menu_Help", resourceCulture);
            }
        }
        
        public static string Menu_OpenFiles {
            get {
                return ResourceManager.GetString("Menu_OpenFiles", resourceCulture);
            }
        }
        
        public static string Menu_OpenFolders {
            get {
                return ResourceManager.GetString("Menu_OpenFolders", resourceCulture);
            }
        }
        
        public static string Menu_OpenRecent {
            get {
                return ResourceManager.GetString("Menu_OpenRecent", resourceCulture);
            }
        }
        
        public static string Message_ImageSideBarLicenseRequired {
            get {
                return ResourceManager.GetString("Message_ImageSideBarLicenseRequired", resourceCulture);
            }
        }
        
        public static string Message_InvalidFormatString {
            get {
                return ResourceManager.GetString("Message_InvalidFormatString", resourceCulture);
            }
        }
        
        public static string Message_InvalidVariableName {
            get {
                return ResourceManager.GetString("Message_InvalidVariableName", resourceCulture);
            }
        }
        
        public static string Message_LicenseStartTrialConfirm {
            get {
                return ResourceManager.GetString("Message_LicenseStartTrialConfirm", resourceCulture);
            }
        }
        
        public static string Message_LoadAllImagesInFolders {
            get {
                return ResourceManager.GetString("Message_LoadAllImagesInFolders", resourceCulture);
            }
        }
        
        public static string Message_NoVariableOfType {
            get {
                return ResourceManager.GetString("Message_NoVariableOfType", resourceCulture);
            }
        }
        
        public static string Message_OpenRecentCannotRecover {
            get {
                return ResourceManager.GetString("Message_OpenRecentCannotRecover", resourceCulture);
            }
        }
        
        public static string Message_UnExpectedError {
            get {
                return ResourceManager.GetString("Message_UnExpectedError", resourceCulture);
            }
        }
        
        public static string Text_AddImageProcess {
            get {
                return ResourceManager.GetString("Text_AddImageProcess", resourceCulture);
            }
        }
        
        public static string Text_AspectHorizontal {
            get {
                return ResourceManager.GetString("Text_AspectHorizontal", resourceCulture);
            }
        }
        
        public static string Text_AspectVertical {
            get {
                return ResourceManager.GetString("Text_AspectVertical", resourceCulture);
            }
        }
        
        public static string Text_AutoFill {
            get {
                return ResourceManager.GetString("Text_AutoFill", resourceCulture);
            }
        }
        
        public static string Text_BinWidth {
            get {
                return ResourceManager.GetString("Text_BinWidth", resourceCulture);
            }
        }
        
        public static string Text_BitLength {
            get {
                return ResourceManager.GetString("Text_BitLength", resourceCulture);
            }
        }
        
        public static string Text_BlendRatio {
            get {
                return ResourceManager.GetString("Text_BlendRatio", resourceCulture);
            }
        }
        
        public static string Text_Bottom {
            get {
                return ResourceManager.GetString("Text_Bottom", resourceCulture);
            }
        }
        
        public static string Text_BrightnessContrast {
            get {
                return ResourceManager.GetString("Text_BrightnessContrast", resourceCulture);
            }
        }
        
        public static string Text_Channels {
            get {
                return ResourceManager.GetString("Text_Channels", resourceCulture);
            }
        }
        
        public static string Text_ColorMapRange {
            get {
                return ResourceManager.GetString("Text_ColorMapRange", resourceCulture);
            }
        }
        
        public static string Text_ColumnWidth {
            get {
                return ResourceManager.GetString("Text_ColumnWidth", resourceCulture);
            }
        }
        
        public static string Text_CopyData {
            get {
                return ResourceManager.GetString("Text_CopyData", resourceCulture);
            }
        }
        
        public static string Text_CopyValueTexts {
            get {
                return ResourceManager.GetString("Text_CopyValueTexts", resourceCulture);
            }
        }
        
        public static string Text_Count {
            get {
                return ResourceManager.GetString("Text_Count", resourceCulture);
            }
        }
        
        public static string Text_CurrentView_ImageWithRegion {
            get {
                return ResourceManager.GetString("Text_CurrentView_ImageWithRegion", resourceCulture);
            }
        }
        
        public static string Text_CurrentViewImage {
            get {
                return ResourceManager.GetString("Text_CurrentViewImage", resourceCulture);
            }
        }
        
        public static string Text_CurrentViewShort {
            get {
                return ResourceManager.GetString("Text_CurrentViewShort", resourceCulture);
            }
        }
        
        public static string Text_Difference {
            get {
                return ResourceManager.GetString("Text_Difference", resourceCulture);
            }
        }
        
        public static string Text_DifferenceColorMap {
            get {
                return ResourceManager.GetString("Text_DifferenceColorMap", resourceCulture);
            }
        }
        
        public static string Text_DifferenceHistogramAndStatistics {
            get {
                return ResourceManager.GetString("Text_DifferenceHistogramAndStatistics", resourceCulture);
            }
        }
        
        public static string Text_DifferenceImage {
            get {
                return ResourceManager.GetString("Text_DifferenceImage", resourceCulture);
            }
        }
        
        public static string Text_DragDropReOrderExplanation {
            get {
                return ResourceManager.GetString("Text_DragDropReOrderExplanation", resourceCulture);
            }
        }
        
        public static string Text_DragFilesAndFolders {
            get {
                return ResourceManager.GetString("Text_DragFilesAndFolders", resourceCulture);
            }
        }
        
        public static string Text_Excel_DefaultFontName {
            get {
                return ResourceManager.GetString("Text_Excel_DefaultFontName", resourceCulture);
            }
        }
        
        public static string Text_Excel_ExcelFilePreview {
            get {
                return ResourceManager.GetString("Text_Excel_ExcelFilePreview", resourceCulture);
            }
        }
        
        public static string Text_Excel_OutputTextAsObject {
            get {
                return ResourceManager.GetString("Text_Excel_OutputTextAsObject", resourceCulture);
            }
        }
        
        public static string Text_Excel_ImageList {
            get {
                return ResourceManager.GetString("Text_Excel_ImageList", resourceCulture);
            }
        }
        
        public static string Text_Excel_OutputExcelFile {
            get {
                return ResourceManager.GetString("Text_Excel_OutputExcelFile", resourceCulture);
            }
        }
        
        public static string Text_Excel_SaveExcelFile {
            get {
                return ResourceManager.GetString("Text_Excel_SaveExcelFile", resourceCulture);
            }
        }
        
        public static string Text_FileName {
            get {
                return ResourceManager.GetString("Text_FileName", resourceCulture);
            }
        }
        
        public static string Text_FilterFilterExplanation {
            get {
                return ResourceManager.GetString("Text_FilterFilterExplanation", resourceCulture);
            }
        }
        
        public static string Text_FolderCompare_FolderSetting {
            get {
                return ResourceManager.GetString("Text_FolderCompare_FolderSetting", resourceCulture);
            }
        }
        
        public static string Text_FolderCompare_LoadFiles {
            get {
                return ResourceManager.GetString("Text_FolderCompare_LoadFiles", resourceCulture);
            }
        }
        
        public static string Text_FolderCompare_ManualSelectMode {
            get {
                return ResourceManager.GetString("Text_FolderCompare_ManualSelectMode", resourceCulture);
            }
        }
        
        public static string Text_FolderCompare_SelectAllMode {
            get {
                return ResourceManager.GetString("Text_FolderCompare_SelectAllMode", resourceCulture);
            }
        }
        
        public static string Text_FolderName {
            get {
                return ResourceManager.GetString("Text_FolderName", resourceCulture);
            }
        }
        
        public static string Text_FullImage {
            get {
                return ResourceManager.GetString("Text_FullImage", resourceCulture);
            }
        }
        
        public static string Text_Gradation {
            get {
                return ResourceManager.GetString("Text_Gradation", resourceCulture);
            }
        }
        
        public static string Text_Graph_GraphCount {
            get {
                return ResourceManager.GetString("Text_Graph_GraphCount", resourceCulture);
            }
        }
        
        public static string Text_Graph_HighlightSelectedFile {
            get {
                return ResourceManager.GetString("Text_Graph_HighlightSelectedFile", resourceCulture);
            }
        }
        
        public static string Text_Graph_ShowGraphsForEachFolder {
            get {
                return ResourceManager.GetString("Text_Graph_ShowGraphsForEachFolder", resourceCulture);
            }
        }
        
        public static string Text_GridCell_AllocateGrid {
            get {
                return ResourceManager.GetString("Text_GridCell_AllocateGrid", resourceCulture);
            }
        }
        
        public static string Text_GridCell_AllocatePerColumn {
            get {
                return ResourceManager.GetString("Text_GridCell_AllocatePerColumn", resourceCulture);
            }
        }
        
        public static string Text_GridCell_AllocatePerRow {
            get {
                return ResourceManager.GetString("Text_GridCell_AllocatePerRow", resourceCulture);
            }
        }
        
        public static string Text_GridCell_OutputData {
            get {
                return ResourceManager.GetString("Text_GridCell_OutputData", resourceCulture);
            }
        }
        
        public static string Text_GridCell_OutputLayout {
            get {
                return ResourceManager.GetString("Text_GridCell_OutputLayout", resourceCulture);
            }
        }
        
        public static string Text_GridView {
            get {
                return ResourceManager.GetString("Text_GridView", resourceCulture);
            }
        }
        
        public static string Text_HideRowsWithZeroPixels {
            get {
                return ResourceManager.GetString("Text_HideRowsWithZeroPixels", resourceCulture);
            }
        }
        
        public static string Text_Histogram {
            get {
                return ResourceManager.GetString("Text_Histogram", resourceCulture);
            }
        }
        
        public static string Text_HistogramAndStatistics {
            get {
                return ResourceManager.GetString("Text_HistogramAndStatistics", resourceCulture);
            }
        }
        
        public static string Text_Image {
            get {
                return ResourceManager.GetString("Text_Image", resourceCulture);
            }
        }
        
        public static string Text_ImageName {
            get {
                return ResourceManager.GetString("Text_ImageName", resourceCulture);
            }
        }
        
        public static string Text_ImageProcess {
            get {
                return ResourceManager.GetString("Text_ImageProcess", resourceCulture);
            }
        }
        
        public static string Text_ImageSideBarBackToSingleSelect {
            get {
                return ResourceManager.GetString("Text_ImageSideBarBackToSingleSelect", resourceCulture);
            }
        }
        
        public static string Text_ImageSideBarMultiSelect {
            get {
                return ResourceManager.GetString("Text_ImageSideBarMultiSelect", resourceCulture);
            }
        }
        
        public static string Text_ImageStatistics {
            get {
                return ResourceManager.GetString("Text_ImageStatistics", resourceCulture);
            }
        }
        
        public static string Text_ImageType {
            get {
                return ResourceManager.GetString("Text_ImageType", resourceCulture);
            }
        }
        
        public static string Text_Layout_ColumnsCountShort {
            get {
                return ResourceManager.GetString("Text_Layout_ColumnsCountShort", resourceCulture);
            }
        }
        
        public static string Text_Layout_CustomColumns {
            get {
                return ResourceManager.GetString("Text_Layout_CustomColumns", resourceCulture);
            }
        }
        
        public static string Text_Layout_CustomRows {
            get {
                return ResourceManager.GetString("Text_Layout_CustomRows", resourceCulture);
            }
        }
        
        public static string Text_Layout_RowsCountShort {
            get {
                return ResourceManager.GetString("Text_Layout_RowsCountShort", resourceCulture);
            }
        }
        
        public static string Text_Layout_ShowColumnName {
            get {
                return ResourceManager.GetString("Text_Layout_ShowColumnName", resourceCulture);
            }
        }
        
        public static string Text_Layout_ShowRowName {
            get {
                return ResourceManager.GetString("Text_Layout_ShowRowName", resourceCulture);
            }
        }
        
        public static string Text_Layout_Transpose {
            get {
                return ResourceManager.GetString("Text_Layout_Transpose", resourceCulture);
            }
        }
        
        public static string Text_Left {
            get {
                return ResourceManager.GetString("Text_Left", resourceCulture);
            }
        }
        
        public static string Text_LicenseActivated {
            get {
                return ResourceManager.GetString("Text_LicenseActivated", resourceCulture);
            }
        }
        
        public static string Text_LicenseActivateFailure {
            get {
                return ResourceManager.GetString("Text_LicenseActivateFailure", resourceCulture);
            }
        }
        
        public static string Text_LicenseActivateSuccess {
            get {
                return ResourceManager.GetString("Text_LicenseActivateSuccess", resourceCulture);
            }
        }
        
        public static string Text_LicenseInformation {
            get {
                return ResourceManager.GetString("Text_LicenseInformation", resourceCulture);
            }
        }
        
        public static string Text_LicenseIsInTrialRemainDays {
            get {
                return ResourceManager.GetString("Text_LicenseIsInTrialRemainDays", resourceCulture);
            }
        }
        
        public static string Text_LicenseKey {
            get {
                return ResourceManager.GetString("Text_LicenseKey", resourceCulture);
            }
        }
        
        public static string Text_LicenseMailAddress {
            get {
                return ResourceManager.GetString("Text_LicenseMailAddress", resourceCulture);
            }
        }
        
        public static string Text_LicensePurchaseLink1Before {
            get {
                return ResourceManager.GetString("Text_LicensePurchaseLink1Before", resourceCulture);
            }
        }
        
        public static string Text_LicensePurchaseLink2Text {
            get {
                return ResourceManager.GetString("Text_LicensePurchaseLink2Text", resourceCulture);
            }
        }
        
        public static string Text_LicensePurchaseLink3After {
            get {
                return ResourceManager.GetString("Text_LicensePurchaseLink3After", resourceCulture);
            }
        }
        
        public static string Text_LicenseRegister {
            get {
                return ResourceManager.GetString("Text_LicenseRegister", resourceCulture);
            }
        }
        
        public static string Text_LicenseStartTrial {
            get {
                return ResourceManager.GetString("Text_LicenseStartTrial", resourceCulture);
            }
        }
        
        public static string Text_LicenseTrialExpired {
            get {
                return ResourceManager.GetString("Text_LicenseTrialExpired", resourceCulture);
            }
        }
        
        public static string Text_LicenseTrialNotStarted {
            get {
                return ResourceManager.GetString("Text_LicenseTrialNotStarted", resourceCulture);
            }
        }
        
        public static string Text_LicenseWindow {
            get {
                return ResourceManager.GetString("Text_LicenseWindow", resourceCulture);
            }
        }
        
        public static string Text_Max {
            get {
                return ResourceManager.GetString("Text_Max", resourceCulture);
            }
        }
        
        public static string Text_Mean {
            get {
                return ResourceManager.GetString("Text_Mean", resourceCulture);
            }
        }
        
        public static string Text_Median {
            get {
                return ResourceManager.GetString("Text_Median", resourceCulture);
            }
        }
        
        public static string Text_Min {
            get {
                return ResourceManager.GetString("Text_Min", resourceCulture);
            }
        }
        
        public static string Text_NonZeroPixelCount {
            get {
                return ResourceManager.GetString("Text_NonZeroPixelCount", resourceCulture);
            }
        }
        
        public static string Text_OriginalImageForProcess {
            get {
                return ResourceManager.GetString("Text_OriginalImageForProcess", resourceCulture);
            }
        }
        
        public static string Text_PaidLicenseInformation {
            get {
                return ResourceManager.GetString("Text_PaidLicenseInformation", resourceCulture);
            }
        }
        
        public static string Text_PathTypeFileMulti {
            get {
                return ResourceManager.GetString("Text_PathTypeFileMulti", resourceCulture);
            }
        }
        
        public static string Text_PathTypeFileSingle {
            get {
                return ResourceManager.GetString("Text_PathTypeFileSingle", resourceCulture);
            }
        }
        
        public static string Text_PathTypeFolderMulti {
            get {
                return ResourceManager.GetString("Text_PathTypeFolderMulti", resourceCulture);
            }
        }
        
        public static string Text_PathTypeFolderSingle {
            get {
                return ResourceManager.GetString("Text_PathTypeFolderSingle", resourceCulture);
            }
        }
        
        public static string Text_Percentile {
            get {
                return ResourceManager.GetString("Text_Percentile", resourceCulture);
            }
        }
        
        public static string Text_PixelValue {
            get {
                return ResourceManager.GetString("Text_PixelValue", resourceCulture);
            }
        }
        
        public static string Text_Range {
            get {
                return ResourceManager.GetString("Text_Range", resourceCulture);
            }
        }
        
        public static string Text_Region_RegionCount {
            get {
                return ResourceManager.GetString("Text_Region_RegionCount", resourceCulture);
            }
        }
        
        public static string Text_Region_SelectRegion {
            get {
                return ResourceManager.GetString("Text_Region_SelectRegion", resourceCulture);
            }
        }
        
        public static string Text_Region_ShowRegionImage {
            get {
                return ResourceManager.GetString("Text_Region_ShowRegionImage", resourceCulture);
            }
        }
        
        public static string Text_RegionEditMenu {
            get {
                return ResourceManager.GetString("Text_RegionEditMenu", resourceCulture);
            }
        }
        
        public static string Text_RegionType_Point {
            get {
                return ResourceManager.GetString("Text_RegionType_Point", resourceCulture);
            }
        }
        
        public static string Text_RegionType_Region {
            get {
                return ResourceManager.GetString("Text_RegionType_Region", resourceCulture);
            }
        }
        
        public static string Text_ResetToInitialValue {
            get {
                return ResourceManager.GetString("Text_ResetToInitialValue", resourceCulture);
            }
        }
        
        public static string Text_ReverseOrder {
            get {
                return ResourceManager.GetString("Text_ReverseOrder", resourceCulture);
            }
        }
        
        public static string Text_Right {
            get {
                return ResourceManager.GetString("Text_Right", resourceCulture);
            }
        }
        
        public static string Text_Roi_PixelLTRB {
            get {
                return ResourceManager.GetString("Text_Roi_PixelLTRB", resourceCulture);
            }
        }
        
        public static string Text_Roi_PixelLTWH {
            get {
                return ResourceManager.GetString("Text_Roi_PixelLTWH", resourceCulture);
            }
        }
        
        public static string Text_Roi_RatioLTRB {
            get {
                return ResourceManager.GetString("Text_Roi_RatioLTRB", resourceCulture);
            }
        }
        
        public static string Text_Roi_RatioLTWH {
            get {
                return ResourceManager.GetString("Text_Roi_RatioLTWH", resourceCulture);
            }
        }
        
        public static string Text_RowHeight {
            get {
                return ResourceManager.GetString("Text_RowHeight", resourceCulture);
            }
        }
        
        public static string Text_Scalar {
            get {
                return ResourceManager.GetString("Text_Scalar", resourceCulture);
            }
        }
        
        public static string Text_ScalingLabel {
            get {
                return ResourceManager.GetString("Text_ScalingLabel", resourceCulture);
            }
        }
        
        public static string Text_ScalingLinear {
            get {
                return ResourceManager.GetString("Text_ScalingLinear", resourceCulture);
            }
        }
        
        public static string Text_ScalingNearestNeighbor {
            get {
                return ResourceManager.GetString("Text_ScalingNearestNeighbor", resourceCulture);
            }
        }
        
        public static string Text_SelectAll {
            get {
                return ResourceManager.GetString("Text_SelectAll", resourceCulture);
            }
        }
        
        public static string Text_SelectedFile {
            get {
                return ResourceManager.GetString("Text_SelectedFile", resourceCulture);
            }
        }
        
        public static string Text_SelectFolders {
            get {
                return ResourceManager.GetString("Text_SelectFolders", resourceCulture);
            }
        }
        
        public static string Text_SelectImageFile {
            get {
                return ResourceManager.GetString("Text_SelectImageFile", resourceCulture);
            }
        }
        
        public static string Text_SelectImageProcess {
            get {
                return ResourceManager.GetString("Text_SelectImageProcess", resourceCulture);
            }
        }
        
        public static string Text_SelectShowImage {
            get {
                return ResourceManager.GetString("Text_SelectShowImage", resourceCulture);
            }
        }
        
        public static string Text_Show_ShowFileList {
            get {
                return ResourceManager.GetString("Text_Show_ShowFileList", resourceCulture);
            }
        }
        
        public static string Text_Show_ShowFileName {
            get {
                return ResourceManager.GetString("Text_Show_ShowFileName", resourceCulture);
            }
        }
        
        public static string Text_Show_ShowFolderName {
            get {
                return ResourceManager.GetString("Text_Show_ShowFolderName", resourceCulture);
            }
        }
        
        public static string Text_Show_ShowGraph {
            get {
                return ResourceManager.GetString("Text_Show_ShowGraph", resourceCulture);
            }
        }
        
        public static string Text_Show_ShowImageFooter {
            get {
                return ResourceManager.GetString("Text_Show_ShowImageFooter", resourceCulture);
            }
        }
        
        public static string Text_Show_ShowThumbnail {
            get {
                return ResourceManager.GetString("Text_Show_ShowThumbnail", resourceCulture);
            }
        }
        
        public static string Text_ShowData {
            get {
                return ResourceManager.GetString("Text_ShowData", resourceCulture);
            }
        }
        
        public static string Text_ShowImageInformation {
            get {
                return ResourceManager.GetString("Text_ShowImageInformation", resourceCulture);
            }
        }
        
        public static string Text_ShowValueTexts {
            get {
                return ResourceManager.GetString("Text_ShowValueTexts", resourceCulture);
            }
        }
        
        public static string Text_SingleView {
            get {
                return ResourceManager.GetString("Text_SingleView", resourceCulture);
            }
        }
        
        public static string Text_Size {
            get {
                return ResourceManager.GetString("Text_Size", resourceCulture);
            }
        }
        
        public static string Text_SizeHeight {
            get {
                return ResourceManager.GetString("Text_SizeHeight", resourceCulture);
            }
        }
        
        public static string Text_SizeWidth {
            get {
                return ResourceManager.GetString("Text_SizeWidth", resourceCulture);
            }
        }
        
        public static string Text_StatisticsEditing {
            get {
                return ResourceManager.GetString("Text_StatisticsEditing", resourceCulture);
            }
        }
        
        public static string Text_StatisticsGraph {
            get {
                return ResourceManager.GetString("Text_StatisticsGraph", resourceCulture);
            }
        }
        
        public static string Text_StdDev {
            get {
                return ResourceManager.GetString("Text_StdDev", resourceCulture);
            }
        }
        
        public static string Text_SynchronizeAllFile {
            get {
                return ResourceManager.GetString("Text_SynchronizeAllFile", resourceCulture);
            }
        }
        
        public static string Text_Top {
            get {
                return ResourceManager.GetString("Text_Top", resourceCulture);
            }
        }
        
        public static string Text_X {
            get {
                return ResourceManager.GetString("Text_X", resourceCulture);
            }
        }
        
        public static string Text_Y {
            get {
                return ResourceManager.GetString("Text_Y", resourceCulture);
            }
        }
        
        public static string ToggleButton_FileList {
            get {
                return ResourceManager.GetString("ToggleButton_FileList", resourceCulture);
            }
        }
        
        public static string ToggleButton_FolderListHeader {
            get {
                return ResourceManager.GetString("ToggleButton_FolderListHeader", resourceCulture);
            }
        }
        
        public static string ToggleButton_FileListHeader {
            get {
                return ResourceManager.GetString("ToggleButton_FileListHeader", resourceCulture);
            }
        }
        
        public static string url_ActivateLicense {
            get {
                return ResourceManager.GetString("url_ActivateLicense", resourceCulture);
            }
        }
    }
}
