#pragma warning disable 1591

namespace SolmeMex.Droid {
	[System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
	public partial class Resource {
		public partial class Drawable {
			
			public const int a = 2131165184;
			
			public const int arrowright = 2131165185;
			
			public const int b = 2131165186;
			
			public const int c = 2131165187;
			
			public const int CamAni = 2131165188;
			
			public const int check = 2131165189;
			
			public const int Checked = 2131165190;
			
			public const int commentIcon = 2131165191;
			
			public const int FINoImage = 2131165192;
			
			public const int ic_camera = 2131165193;
			
			public const int ic_fab_camera = 2131165194;
			
			public const int Icon = 2131165195;
			
			public const int loading_bar = 2131165196;
			
			public const int rectangle = 2131165197;
			
			public const int red_star = 2131165198;
			
			public const int sniploader = 2131165199;
			
			public const int square = 2131165200;
			
			public const int squareo = 2131165201;
			
			public const int uncheck = 2131165202;
			
			public const int video = 2131165203;
			
			static Drawable() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Drawable() {
			}
		}
		
		public partial class Id {
			
			public const int action0 = 2131230759;
			
			public const int actions = 2131230777;
			
			public const int action_bar = 2131230760;
			
			public const int action_bar_activity_content = 2131230761;
			
			public const int action_bar_container = 2131230762;
			
			public const int action_bar_root = 2131230763;
			
			public const int action_bar_spinner = 2131230764;
			
			public const int action_bar_subtitle = 2131230765;
			
			public const int action_bar_title = 2131230766;
			
			public const int action_container = 2131230767;
			
			public const int action_context_bar = 2131230768;
			
			public const int action_divider = 2131230769;
			
			public const int action_image = 2131230770;
			
			public const int action_menu_divider = 2131230771;
			
			public const int action_menu_presenter = 2131230772;
			
			public const int action_mode_bar = 2131230773;
			
			public const int action_mode_bar_stub = 2131230774;
			
			public const int action_mode_close_button = 2131230775;
			
			public const int action_text = 2131230776;
			
			public const int activity_chooser_view_content = 2131230778;
			
			public const int activity_main = 2131230779;
			
			public const int add = 2131230780;
			
			public const int AddImage = 2131230721;
			
			public const int AddressBarFrom = 2131230722;
			
			public const int AddressBarTo = 2131230723;
			
			public const int AddressFrom = 2131230724;
			
			public const int AddressTo = 2131230725;
			
			public const int adjust_height = 2131230781;
			
			public const int adjust_width = 2131230782;
			
			public const int afterCountText = 2131231313;
			
			public const int alert_clos = 2131231314;
			
			public const int alert_outstanding_btnRemove = 2131231315;
			
			public const int alert_outstanding_btnStart = 2131231316;
			
			public const int alert_outstanding_btnTaskVeh = 2131231317;
			
			public const int alertTitle = 2131230783;
			
			public const int all = 2131230784;
			
			public const int ALT = 2131230720;
			
			public const int always = 2131230785;
			
			public const int async = 2131230786;
			
			public const int audit_question_btnNote = 2131231318;
			
			public const int audit_question_guidance = 2131231319;
			
			public const int audit_question_img = 2131231320;
			
			public const int audit_question_main = 2131231321;
			
			public const int audit_question_question = 2131231322;
			
			public const int auto = 2131230787;
			
			public const int Back = 2131230726;
			
			public const int backButton = 2131231323;
			
			public const int background_image = 2131230788;
			
			public const int bbb = 2131230789;
			
			public const int beforeCountText = 2131231324;
			
			public const int beginning = 2131230790;
			
			public const int blocking = 2131230791;
			
			public const int bottom = 2131230792;
			
			public const int bottom_navigation = 2131230793;
			
			public const int bottom_navigation_worksheet = 2131230794;
			
			public const int btn_add_note = 2131231325;
			
			public const int btn_back = 2131231326;
			
			public const int btn_cancel = 2131231327;
			
			public const int btn_datamovement_cancel = 2131231328;
			
			public const int btn_refresh = 2131231329;
			
			public const int btn_resevation_add = 2131231330;
			
			public const int btn_resevation_ok = 2131231331;
			
			public const int btn_save = 2131231332;
			
			public const int btnAddCustomer = 2131231333;
			
			public const int btnAddEngineer = 2131231334;
			
			public const int btnAddImage = 2131230795;
			
			public const int btnAddNewCarWash = 2131230796;
			
			public const int btnAddNewFleet = 2131230797;
			
			public const int btnAddNewHandover = 2131230798;
			
			public const int btnAddNewPart = 2131231335;
			
			public const int btnAddNote = 2131230799;
			
			public const int btnAddParts = 2131230800;
			
			public const int btnAddSignature = 2131231336;
			
			public const int btnAfter = 2131230801;
			
			public const int btnAfterImg = 2131231337;
			
			public const int btnBack = 2131230802;
			
			public const int btnBackToDashboard = 2131231338;
			
			public const int btnBackToMain = 2131230803;
			
			public const int btnBarcodeScanner = 2131230804;
			
			public const int btnBefore = 2131230805;
			
			public const int btnBeforeImg = 2131231339;
			
			public const int btnBottomMenuStockCancel = 2131230806;
			
			public const int btnBottomMenuTaskOverCancel = 2131230807;
			
			public const int btnCancel = 2131230808;
			
			public const int btnCancelAddNew = 2131230809;
			
			public const int btnCancelDamage = 2131230810;
			
			public const int btnCancelEditDetailsWorksheet = 2131230811;
			
			public const int btnCancelJob = 2131230812;
			
			public const int btnCancelNote = 2131230813;
			
			public const int btnCancelTaskChecks = 2131230814;
			
			public const int btnCancelTaskDetails = 2131230815;
			
			public const int btnCancelWorksheet = 2131230816;
			
			public const int btnCancelWorksheetCreate = 2131230817;
			
			public const int btnCancelWorksheetLabourCreate = 2131230818;
			
			public const int btnCapture = 2131231340;
			
			public const int btnCarWashLaunch = 2131230819;
			
			public const int btnCloseDb = 2131231341;
			
			public const int btnComplete = 2131230820;
			
			public const int btnCompleteHandover = 2131230821;
			
			public const int btnConfirm = 2131230822;
			
			public const int btnConfirmComleteWorksheetBottom = 2131231342;
			
			public const int btnConfirmDelete = 2131230823;
			
			public const int btnCreateLabour = 2131230824;
			
			public const int btnCreateWorksheet = 2131230825;
			
			public const int btnDamage = 2131230826;
			
			public const int btnDatabase = 2131230827;
			
			public const int btnDeclineCompleteWorksheetBottom = 2131231343;
			
			public const int btnDelete = 2131230829;
			
			public const int btnDeleteCarwash = 2131231344;
			
			public const int btnDelMedia = 2131230828;
			
			public const int btnDetails = 2131230830;
			
			public const int btnDetectNumberPlate = 2131230831;
			
			public const int btnDiagram = 2131230832;
			
			public const int btnEditCancel = 2131230833;
			
			public const int btnEditDamages = 2131230834;
			
			public const int btnEditEdit = 2131230835;
			
			public const int btnEditSave = 2131230836;
			
			public const int btnFinishtimeDate = 2131230837;
			
			public const int btnFleet = 2131230838;
			
			public const int btnFormQAdd = 2131230839;
			
			public const int btnFormQCancel = 2131230840;
			
			public const int btnFormQSignUpload = 2131230841;
			
			public const int btnFormQUpload = 2131230842;
			
			public const int btnForms = 2131230843;
			
			public const int btnFormsCancel = 2131230844;
			
			public const int btnGroupTimeCheck = 2131231345;
			
			public const int btnHandover = 2131230845;
			
			public const int btnImages = 2131230846;
			
			public const int btnInprogress = 2131230847;
			
			public const int btnJobComplete = 2131230848;
			
			public const int btnJobTrackerLaunch = 2131230849;
			
			public const int btnLabourAddImage = 2131230850;
			
			public const int btnLabourAddNew = 2131231346;
			
			public const int btnLabourAddParts = 2131230851;
			
			public const int btnLink = 2131230852;
			
			public const int btnLocationsCancel = 2131230853;
			
			public const int btnLogin = 2131230855;
			
			public const int btnLogOff = 2131230854;
			
			public const int btnLookup = 2131230856;
			
			public const int btnManual = 2131230857;
			
			public const int btnManualReg = 2131230858;
			
			public const int btnManualSearch = 2131230859;
			
			public const int btnMenuTop = 2131230860;
			
			public const int btnMovements = 2131230861;
			
			public const int btnNew = 2131230862;
			
			public const int btnNewDamage = 2131230863;
			
			public const int btnNewJob = 2131230864;
			
			public const int btnNextServiceDate = 2131230865;
			
			public const int btnNote = 2131230866;
			
			public const int btnNotes = 2131230867;
			
			public const int btnOk = 2131230868;
			
			public const int btnPartsAddNew = 2131231347;
			
			public const int btnPartsCancel = 2131230869;
			
			public const int btnPartsCancelClick = 2131231348;
			
			public const int btnPending = 2131230870;
			
			public const int btnPlateRecognition = 2131230871;
			
			public const int btnRefresh = 2131230872;
			
			public const int btnRefreshTop = 2131230873;
			
			public const int btnRequestQuote = 2131231349;
			
			public const int btnRescanNumberPlate = 2131230874;
			
			public const int btnSave = 2131230875;
			
			public const int btnSaveDamages = 2131230876;
			
			public const int btnSaveEditDetailsWorksheet = 2131230877;
			
			public const int btnSaveSignature = 2131230878;
			
			public const int btnScanBarcode = 2131230879;
			
			public const int btnScanCode = 2131230880;
			
			public const int btnSearchCarDetails = 2131230881;
			
			public const int btnServices = 2131230882;
			
			public const int btnSignature = 2131230883;
			
			public const int btnSignatureAddCustomer = 2131230884;
			
			public const int btnSignatureAddEngineer = 2131230885;
			
			public const int btnSignatureSave = 2131230886;
			
			public const int btnStarttimeDate = 2131230887;
			
			public const int btnStockLaunch = 2131230888;
			
			public const int btnStop = 2131231350;
			
			public const int btnSubmitWorksheet = 2131231351;
			
			public const int btnTaskCheck_damaekd = 2131231352;
			
			public const int btnTaskCheckUpload = 2131230889;
			
			public const int btnTaskComplete = 2131230890;
			
			public const int btnTaskCompleteConfirm = 2131230891;
			
			public const int btnTasksLaunch = 2131230892;
			
			public const int btnTopMenu = 2131230893;
			
			public const int btnUpload = 2131230894;
			
			public const int btnUploadImages = 2131230895;
			
			public const int btnUploadMovementsImages = 2131230896;
			
			public const int btnUploadStockImages = 2131230897;
			
			public const int btnVehicleLookup = 2131230898;
			
			public const int btnViewImages = 2131230899;
			
			public const int btnWipeCarWash = 2131230900;
			
			public const int btnWorksheet = 2131230901;
			
			public const int btnWorksheetComplete = 2131230902;
			
			public const int btnWorksheetLabourCreate = 2131230903;
			
			public const int btnWorksheetSignatureCancel = 2131230904;
			
			public const int btnWorksheetUploadImg = 2131231353;
			
			public const int button2button = 2131230905;
			
			public const int buttonPanel = 2131230906;
			
			public const int cancel_action = 2131230907;
			
			public const int caption = 2131230908;
			
			public const int carwash_btnComplete = 2131231354;
			
			public const int carWash_date = 2131231355;
			
			public const int carWash_imgCountAfter = 2131231356;
			
			public const int carWash_imgCountBefore = 2131231357;
			
			public const int center = 2131230909;
			
			public const int center_horizontal = 2131230910;
			
			public const int center_vertical = 2131230911;
			
			public const int checkbox = 2131230912;
			
			public const int chronometer = 2131230913;
			
			public const int clear_label = 2131230914;
			
			public const int clientText = 2131231358;
			
			public const int clip_horizontal = 2131230915;
			
			public const int clip_vertical = 2131230916;
			
			public const int codeText = 2131231359;
			
			public const int collapseActionView = 2131230917;
			
			public const int container = 2131230918;
			
			public const int content = 2131230919;
			
			public const int content_frame = 2131231360;
			
			public const int contentFrame = 2131230920;
			
			public const int contentPanel = 2131230921;
			
			public const int content_frame_task = 2131230922;
			
			public const int content_frame_worksheet = 2131230923;
			
			public const int coordinator = 2131230924;
			
			public const int CreatedAt = 2131230728;
			
			public const int CTRL = 2131230727;
			
			public const int custom = 2131230925;
			
			public const int customerContainer = 2131230927;
			
			public const int customPanel = 2131230926;
			
			public const int dark = 2131230928;
			
			public const int date_picker = 2131230929;
			
			public const int date_time_set = 2131230930;
			
			public const int dateText = 2131231361;
			
			public const int decor_content_parent = 2131230931;
			
			public const int default_activity_button = 2131230932;
			
			public const int design_bottom_sheet = 2131230933;
			
			public const int design_menu_item_action_area = 2131230934;
			
			public const int design_menu_item_action_area_stub = 2131230935;
			
			public const int design_menu_item_text = 2131230936;
			
			public const int design_navigation_view = 2131230937;
			
			public const int detailText = 2131231362;
			
			public const int disableHome = 2131230938;
			
			public const int edit_query = 2131230939;
			
			public const int end = 2131230940;
			
			public const int end_padder = 2131230941;
			
			public const int enterAlways = 2131230942;
			
			public const int enterAlwaysCollapsed = 2131230943;
			
			public const int exitUntilCollapsed = 2131230944;
			
			public const int expanded_menu = 2131230946;
			
			public const int expand_activities_button = 2131230945;
			
			public const int fill = 2131230947;
			
			public const int filled = 2131230950;
			
			public const int fill_horizontal = 2131230948;
			
			public const int fill_vertical = 2131230949;
			
			public const int @fixed = 2131230951;
			
			public const int forever = 2131230952;
			
			public const int FormQAnswer = 2131230730;
			
			public const int FormQImagesAdd = 2131230731;
			
			public const int fragment_container = 2131231363;
			
			public const int frame_layout_image = 2131231364;
			
			public const int frameLayoutFragWorksheetDetails = 2131231365;
			
			public const int FuelBar = 2131230732;
			
			public const int FUNCTION = 2131230729;
			
			public const int ghost_view = 2131230953;
			
			public const int gifImageView = 2131230954;
			
			public const int GifImageView = 2131231366;
			
			public const int gridView1 = 2131230955;
			
			public const int group_divider = 2131230956;
			
			public const int gvImages = 2131230957;
			
			public const int home = 2131230958;
			
			public const int homeAsUp = 2131230959;
			
			public const int hybrid = 2131230960;
			
			public const int ibType = 2131230961;
			
			public const int icon = 2131230962;
			
			public const int icon_group = 2131230963;
			
			public const int icon_only = 2131230964;
			
			public const int ifRoom = 2131230965;
			
			public const int image = 2131230966;
			
			public const int ImagesPost = 2131230733;
			
			public const int ImagesPre = 2131230734;
			
			public const int imageView = 2131230967;
			
			public const int imageView1 = 2131230968;
			
			public const int img_service = 2131231367;
			
			public const int imgBackWorksheet = 2131231368;
			
			public const int imgBtnCloseDetails = 2131231369;
			
			public const int imgBtnEditFinishtime = 2131231370;
			
			public const int imgBtnEditNextService = 2131231371;
			
			public const int imgBtnEditStarttime = 2131231372;
			
			public const int imgClicker = 2131231373;
			
			public const int imgClickerImage = 2131231374;
			
			public const int imgCustomerSignature = 2131231375;
			
			public const int imgEngineerSignature = 2131231376;
			
			public const int imgIcon = 2131230969;
			
			public const int imgLogo = 2131230970;
			
			public const int ImgStatus = 2131230735;
			
			public const int imgView = 2131230971;
			
			public const int info = 2131230972;
			
			public const int isTaskChecksImage = 2131230973;
			
			public const int italic = 2131230974;
			
			public const int item_touch_helper_previous_elevation = 2131230975;
			
			public const int itemsListview = 2131231377;
			
			public const int ivFormQImage = 2131230976;
			
			public const int ivFormQNoteImg = 2131230977;
			
			public const int ivSignatureCustomer = 2131230978;
			
			public const int ivSignatureEngineer = 2131230979;
			
			public const int labeled = 2131230980;
			
			public const int largeLabel = 2131230981;
			
			public const int lay_datamovement_fuellevel = 2131231378;
			
			public const int lay_datamovement_mileage = 2131231379;
			
			public const int lay_service = 2131231380;
			
			public const int lbl_datamovement_date = 2131231381;
			
			public const int lbl_datamovement_identyfier = 2131231382;
			
			public const int lbl_datamovement_notes = 2131231383;
			
			public const int lbl_movementrow_createdat = 2131231384;
			
			public const int lbl_movementrow_identyfier = 2131231385;
			
			public const int lbl_movementrow_sitefrom = 2131231386;
			
			public const int lbl_movementrow_siteto = 2131231387;
			
			public const int lbl_service_description = 2131231388;
			
			public const int lbl_service_name = 2131231389;
			
			public const int lbl_site_row_id = 2131231390;
			
			public const int lbl_site_row_name = 2131231391;
			
			public const int left = 2131230982;
			
			public const int light = 2131230983;
			
			public const int line1 = 2131230984;
			
			public const int line3 = 2131230985;
			
			public const int linearLayout1 = 2131230986;
			
			public const int linearLayout2 = 2131230987;
			
			public const int linearLayout_gridtableLayout = 2131230988;
			
			public const int linearLayoutBtnEdit = 2131231392;
			
			public const int linearLayoutBtnSave = 2131231393;
			
			public const int linearLayoutLeft = 2131231394;
			
			public const int linearLayoutRight = 2131231395;

			public const int listMode = 2131230989;
			
			public const int list_item = 2131230990;
			
			public const int ll1 = 2131230991;
			
			public const int ll3 = 2131230992;
			
			public const int llArea = 2131230993;
			
			public const int llBgStatus = 2131230994;
			
			public const int llClients = 2131230995;
			
			public const int llCodes = 2131230996;
			
			public const int llDetails = 2131230997;
			
			public const int llEditDetails = 2131230998;
			
			public const int llFuelLevel = 2131230999;
			
			public const int llLabourImages = 2131231000;
			
			public const int llLabourImagesContainer = 2131231001;
			
			public const int llLabourImagestxt = 2131231002;
			
			public const int llLabourParts = 2131231003;
			
			public const int llLabourPartsContainer = 2131231004;
			
			public const int llLabourPartstxt = 2131231005;
			
			public const int llMain = 2131231006;
			
			public const int llMileage = 2131231007;
			
			public const int llPrevideo = 2131231008;
			
			public const int llSignature = 2131231009;
			
			public const int llSignatureCustomerIn = 2131231010;
			
			public const int llSignatureEngineerIn = 2131231011;
			
			public const int loadingImage = 2131231012;
			
			public const int loadingProgressBar = 2131231013;
			
			public const int loadingProgressWheel = 2131231014;
			
			public const int locationContainer = 2131231015;
			
			public const int locationText = 2131231396;
			
			public const int lvCodesView = 2131231016;
			
			public const int lvErrors = 2131231017;
			
			public const int lvForms = 2131231018;
			
			public const int lvFormsQuestion = 2131231019;
			
			public const int lvHandoverView = 2131231020;
			
			public const int lvLabourView = 2131231021;
			
			public const int lvList = 2131231022;
			
			public const int lvLookupView = 2131231023;
			
			public const int lvMovements = 2131231024;
			
			public const int lvNotesView = 2131231025;
			
			public const int lvPartsView = 2131231026;
			
			public const int lvPendingView = 2131231027;
			
			public const int lvPoints = 2131231028;
			
			public const int lvTaskView = 2131231029;
			
			public const int main_layout = 2131231030;
			
			public const int mainview = 2131231031;
			
			public const int map = 2131231032;
			
			public const int masked = 2131231033;
			
			public const int media_actions = 2131231034;
			
			public const int media_controller = 2131231035;
			
			public const int MenuRootView = 2131230737;
			
			public const int menu_task_check_images = 2131231036;
			
			public const int menu_task_check_info = 2131231037;
			
			public const int menu_task_checks = 2131231038;
			
			public const int menu_task_details = 2131231039;
			
			public const int menu_task_map = 2131231040;
			
			public const int menu_worksheet_details = 2131231041;
			
			public const int menu_worksheet_labour = 2131231042;
			
			public const int menu_worksheet_signature = 2131231043;
			
			public const int message = 2131231044;
			
			public const int META = 2131230736;
			
			public const int middle = 2131231045;
			
			public const int mini = 2131231046;
			
			public const int mtrl_child_content_container = 2131231047;
			
			public const int mtrl_internal_children_alpha_tag = 2131231048;
			
			public const int multiply = 2131231049;
			
			public const int navigation_header_container = 2131231050;
			
			public const int never = 2131231051;
			
			public const int none = 2131231052;
			
			public const int normal = 2131231053;
			
			public const int notification_background = 2131231054;
			
			public const int notification_main_column = 2131231055;
			
			public const int notification_main_column_container = 2131231056;
			
			public const int outline = 2131231057;
			
			public const int overlay_image = 2131231058;
			
			public const int panel = 2131231397;
			
			public const int parallax = 2131231059;
			
			public const int parentPanel = 2131231060;
			
			public const int parent_matrix = 2131231061;
			
			public const int pin = 2131231062;
			
			public const int progress_circular = 2131231063;
			
			public const int progress_horizontal = 2131231064;
			
			public const int radio = 2131231065;
			
			public const int radioButton1 = 2131231066;
			
			public const int radioButton2 = 2131231067;
			
			public const int radioButton3 = 2131231068;
			
			public const int radioButton4 = 2131231069;
			
			public const int Record = 2131230738;
			
			public const int relativeLayout1 = 2131231070;
			
			public const int RequestedDate = 2131230739;
			
			public const int RequestedFor = 2131230740;
			
			public const int result_layout = 2131231071;
			
			public const int result_list_view = 2131231072;
			
			public const int right = 2131231073;
			
			public const int right_icon = 2131231074;
			
			public const int right_side = 2131231075;
			
			public const int rlLine = 2131231076;
			
			public const int SampleVideoView = 2131230743;
			
			public const int satellite = 2131231077;
			
			public const int save_image_matrix = 2131231078;
			
			public const int save_non_transition_alpha = 2131231079;
			
			public const int save_scale_type = 2131231080;
			
			public const int saveButton = 2131231398;
			
			public const int scan_view = 2131231081;
			
			public const int screen = 2131231082;
			
			public const int scroll = 2131231083;
			
			public const int scrollable = 2131231089;
			
			public const int scrollContainer = 2131231084;
			
			public const int scrollIndicatorDown = 2131231085;
			
			public const int scrollIndicatorUp = 2131231086;
			
			public const int scrollView = 2131231087;
			
			public const int scroll_annouc = 2131231088;
			
			public const int search_badge = 2131231090;
			
			public const int search_bar = 2131231091;
			
			public const int search_button = 2131231092;
			
			public const int search_close_btn = 2131231093;
			
			public const int search_edit_frame = 2131231094;
			
			public const int search_go_btn = 2131231095;
			
			public const int search_mag_icon = 2131231096;
			
			public const int search_plate = 2131231097;
			
			public const int search_src_text = 2131231098;
			
			public const int search_voice_btn = 2131231099;
			
			public const int selected = 2131231101;
			
			public const int select_dialog_listview = 2131231100;
			
			public const int SHIFT = 2131230741;
			
			public const int shoot_button = 2131231102;
			
			public const int shoot_progress = 2131231103;
			
			public const int shortcut = 2131231104;
			
			public const int showCustom = 2131231105;
			
			public const int showHome = 2131231106;
			
			public const int showTitle = 2131231107;
			
			public const int signatureView = 2131231108;
			
			public const int signature_canvas = 2131231109;
			
			public const int signature_line = 2131231110;
			
			public const int signature_prompt = 2131231111;
			
			public const int smallLabel = 2131231112;
			
			public const int snackbar_action = 2131231113;
			
			public const int snackbar_text = 2131231114;
			
			public const int snap = 2131231115;
			
			public const int snapMargins = 2131231116;
			
			public const int sp_datamovement_fuellevel = 2131231399;
			
			public const int spAccHolder = 2131231400;
			
			public const int spacer = 2131231127;
			
			public const int spClients = 2131231117;
			
			public const int spCodes = 2131231118;
			
			public const int spDamageType = 2131231119;
			
			public const int spFormQcustomer = 2131231121;
			
			public const int spFormQUser = 2131231120;
			
			public const int spFuelLevel = 2131231122;
			
			public const int split_action_bar = 2131231128;
			
			public const int spLocation = 2131231123;
			
			public const int spPartsHolder = 2131231401;
			
			public const int spUser = 2131231124;
			
			public const int spVehicleLocation = 2131231125;
			
			public const int spVehicleType = 2131231126;
			
			public const int src_atop = 2131231129;
			
			public const int src_in = 2131231130;
			
			public const int src_over = 2131231131;
			
			public const int standard = 2131231132;
			
			public const int start = 2131231133;
			
			public const int StatusReference = 2131230744;
			
			public const int status_bar_latest_event_content = 2131231134;
			
			public const int StockAddImage = 2131230745;
			
			public const int StockAddVideo = 2131230746;
			
			public const int Stop = 2131230747;
			
			public const int stretch = 2131231135;
			
			public const int submenuarrow = 2131231136;
			
			public const int submit_area = 2131231137;
			
			public const int surface_view = 2131231138;
			
			public const int svCarWashView = 2131231139;
			
			public const int svTaskView = 2131231140;
			
			public const int SYM = 2131230742;
			
			public const int tabMode = 2131231141;
			
			public const int tag_transition_group = 2131231142;
			
			public const int tag_unhandled_key_event_manager = 2131231143;
			
			public const int tag_unhandled_key_listeners = 2131231144;
			
			public const int TaskCheckAddImage = 2131230748;
			
			public const int TaskCheckDamage = 2131230749;
			
			public const int TaskCheckMileage = 2131230750;
			
			public const int TaskCheckMovement = 2131230751;
			
			public const int TaskCheckNotes = 2131230752;
			
			public const int TaskChecks_CaptureFromFront = 2131231402;
			
			public const int TaskChecks_GetLocationBtn = 2131231403;
			
			public const int TaskChecks_image_grid = 2131231404;
			
			public const int TaskChecks_Submit = 2131231405;
			
			public const int TaskChecks_Title = 2131231406;
			
			public const int TaskChecksFuelMeter = 2131231407;
			
			public const int TaskCheckSignature = 2131230753;
			
			public const int TaskCheckSignatureLayout = 2131231408;
			
			public const int TaskCheckSignatureName = 2131230754;
			
			public const int TaskCheckTime = 2131230755;
			
			public const int TaskChecMileageLayout = 2131231409;
			
			public const int TaskMovementContainer1 = 2131230756;
			
			public const int TaskMovementContainer2 = 2131230757;
			
			public const int terrain = 2131231145;
			
			public const int text = 2131231146;
			
			public const int text2 = 2131231147;
			
			public const int textboxNote_btnCancel = 2131231410;
			
			public const int textboxNote_btnOk = 2131231411;
			
			public const int textboxNote_text = 2131231412;
			
			public const int textboxRemark_btnCancel = 2131231413;
			
			public const int textboxRemark_btnOk = 2131231414;
			
			public const int textboxRemark_text = 2131231415;
			
			public const int textGrid = 2131231148;
			
			public const int textinput_counter = 2131231156;
			
			public const int textinput_error = 2131231157;
			
			public const int textinput_helper_text = 2131231158;
			
			public const int textSpacerNoButtons = 2131231149;
			
			public const int textSpacerNoTitle = 2131231150;
			
			public const int textStart = 2131231151;
			
			public const int texture = 2131231159;
			
			public const int textView1 = 2131231152;
			
			public const int textView3 = 2131231153;
			
			public const int textViewStatus = 2131231154;
			
			public const int text_input_password_toggle = 2131231155;
			
			public const int time = 2131231160;
			
			public const int time_picker = 2131231161;
			
			public const int title = 2131231162;
			
			public const int titleDividerNoCustom = 2131231163;
			
			public const int title_template = 2131231164;
			
			public const int titleId = 2131231416;
			
			public const int top = 2131231165;
			
			public const int topImage = 2131231166;
			
			public const int topImagee = 2131231167;
			
			public const int topPanel = 2131231168;
			
			public const int touch_outside = 2131231169;
			
			public const int transition_current_scene = 2131231171;
			
			public const int transition_layout_save = 2131231172;
			
			public const int transition_position = 2131231173;
			
			public const int transition_scene_layoutid_cache = 2131231174;
			
			public const int transition_transform = 2131231175;
			
			public const int trNotes = 2131231170;
			
			public const int tvAddassetitemCode = 2131231417;
			
			public const int tvAddassetitemDate = 2131231418;
			
			public const int tvAddassetitemTotalImages = 2131231419;
			
			public const int tvAddassetitemTotalSignature = 2131231420;
			
			public const int tvNote = 2131231421;
			
			public const int txt_datamovement_mileage = 2131231422;
			
			public const int txt_list = 2131231423;
			
			public const int txt_listTitle = 2131231424;
			
			public const int txt_note = 2131231425;
			
			public const int txtAddNewCarReg = 2131231176;
			
			public const int txtAddressTo = 2131231177;
			
			public const int txtAddressWoksheet = 2131231426;
			
			public const int txtAddressWorksheet = 2131231178;
			
			public const int txtBodyType = 2131231179;
			
			public const int txtCarReg = 2131231180;
			
			public const int txtCarRegDetails = 2131231181;
			
			public const int txtCarWash = 2131231182;
			
			public const int txtCarWashRecord = 2131231427;
			
			public const int txtCode = 2131231183;
			
			public const int txtCodeDesc = 2131231184;
			
			public const int txtColorType = 2131231185;
			
			public const int txtComment = 2131231186;
			
			public const int txtComments = 2131231187;
			
			public const int txtContactWorksheet = 2131231428;
			
			public const int txtCount = 2131231188;
			
			public const int txtCreated = 2131231189;
			
			public const int txtCreatedAt = 2131231190;
			
			public const int txtCreatedAtTask = 2131231191;
			
			public const int txtCreatedByTask = 2131231192;
			
			public const int txtCreatedDate = 2131231193;
			
			public const int txtCustomer = 2131231194;
			
			public const int txtCustomerContactWorksheet = 2131231195;
			
			public const int txtCustomerSignature = 2131231429;
			
			public const int txtCustomerWorksheet = 2131231196;
			
			public const int txtDate = 2131231197;
			
			public const int txtDescription = 2131231198;
			
			public const int txtDescriptionWorksheet = 2131231199;
			
			public const int txtDetailsNotes = 2131231200;
			
			public const int txtEditAddressWorksheet = 2131231201;
			
			public const int txtEditCustomerWorksheet = 2131231202;
			
			public const int txtEditDescriptionWorksheet = 2131231203;
			
			public const int txtEditEquipmentWorksheet = 2131231204;
			
			public const int txtEditFinishtimeWorksheet = 2131231205;
			
			public const int txtEditNextServiceWorksheet = 2131231206;
			
			public const int txtEditPOWorksheet = 2131231207;
			
			public const int txtEditReferenceWorksheet = 2131231208;
			
			public const int txtEditStarttimeWorksheet = 2131231209;
			
			public const int txtEditTravelTimeWorksheet = 2131231210;
			
			public const int txtEditTypeWorksheet = 2131231211;
			
			public const int txtEngineerName = 2131231430;
			
			public const int txtEngineerNote = 2131231212;
			
			public const int txtEquipmentWorksheet = 2131231213;
			
			public const int txtFinishNotes = 2131231214;
			
			public const int txtFinishtimeWorksheet = 2131231215;
			
			public const int txtFinishTimeWorksheet = 2131231431;
			
			public const int txtFormHeader = 2131231216;
			
			public const int txtFormId = 2131231217;
			
			public const int txtFormName = 2131231218;
			
			public const int txtFormQ = 2131231219;
			
			public const int txtformQCustomerName = 2131231298;
			
			public const int txtFormQHeader = 2131231220;
			
			public const int txtFormQImgcount = 2131231221;
			
			public const int txtFormQNotes = 2131231222;
			
			public const int txtFormQOrder = 2131231223;
			
			public const int txtformQUserName = 2131231299;
			
			public const int txtFrom = 2131231224;
			
			public const int txtFuelText = 2131231225;
			
			public const int txtFuelType = 2131231226;
			
			public const int txtGears = 2131231227;
			
			public const int txtIdentyfier = 2131231228;
			
			public const int txtImageState = 2131231229;
			
			public const int txtImages = 2131231230;
			
			public const int txtJobTypeWorksheet = 2131231432;
			
			public const int txtLabel = 2131231231;
			
			public const int txtLabourCreated = 2131231232;
			
			public const int txtLabourDescription = 2131231233;
			
			public const int txtLabourImages = 2131231234;
			
			public const int txtLabourJobDescription = 2131231235;
			
			public const int txtLabourParts = 2131231236;
			
			public const int txtLocation = 2131231237;
			
			public const int txtLoggedInAs = 2131231238;
			
			public const int txtMessage = 2131231239;
			
			public const int txtMileage = 2131231240;
			
			public const int txtName = 2131231241;
			
			public const int txtNextserviceWorksheet = 2131231242;
			
			public const int txtNextServiceWorksheet = 2131231433;
			
			public const int txtNoLabourFound = 2131231243;
			
			public const int txtNote = 2131231245;
			
			public const int txtNotes = 2131231246;
			
			public const int txtNoWorksheetsFound = 2131231244;
			
			public const int txtNumberPlate = 2131231247;
			
			public const int txtPartName = 2131231249;
			
			public const int txtPartNameList = 2131231250;
			
			public const int txtPartNumber = 2131231251;
			
			public const int txtPartNumberList = 2131231434;
			
			public const int txtPartPrice = 2131231252;
			
			public const int txtPartPriceList = 2131231435;
			
			public const int txtPartQuantity = 2131231253;
			
			public const int txtPartQuantityList = 2131231254;
			
			public const int txtPassword = 2131231255;
			
			public const int txtPosition = 2131231256;
			
			public const int txtPOWorksheet = 2131231248;
			
			public const int txtReferenceWorksheet = 2131231257;
			
			public const int txtRequestedFor = 2131231259;
			
			public const int txtRequestedForTask = 2131231260;
			
			public const int txtRequestNotesTask = 2131231258;
			
			public const int txtService = 2131231261;
			
			public const int txtServiceName = 2131231436;
			
			public const int txtServices = 2131231262;
			
			public const int txtSignatureCustomerName = 2131231263;
			
			public const int txtSignatureEngineerName = 2131231264;
			
			public const int txtSignatureName = 2131231265;
			
			public const int txtSignatures = 2131231266;
			
			public const int txtStartNotes = 2131231267;
			
			public const int txtStarttimeWorksheet = 2131231268;
			
			public const int txtStartTimeWorksheet = 2131231437;
			
			public const int txtState = 2131231269;
			
			public const int txtStatusReference = 2131231270;
			
			public const int txtStockNote = 2131231271;
			
			public const int txtTaskCheckCarReg = 2131231272;
			
			public const int txtTaskCheckReq = 2131231273;
			
			public const int txtTaskChecks_fuel = 2131231438;
			
			public const int txtTaskContactDetails = 2131231274;
			
			public const int txtTaskDetailCarReg = 2131231275;
			
			public const int txtTaskMapRoute = 2131231276;
			
			public const int txtTaskMoveFrom = 2131231277;
			
			public const int txtTaskMoveTo = 2131231278;
			
			public const int txtTimer = 2131231279;
			
			public const int txtTo = 2131231280;
			
			public const int txtTopBarSignature = 2131231281;
			
			public const int txtTopHeader = 2131231282;
			
			public const int txtTopLabel = 2131231283;
			
			public const int txtTraveltimeWorksheet = 2131231284;
			
			public const int txtTravelTimeWorksheet = 2131231439;
			
			public const int txtType = 2131231285;
			
			public const int txtTypeWorksheet = 2131231286;
			
			public const int txtUsername = 2131231287;
			
			public const int txtVehicleTask = 2131231290;

			public const int txtVersion = 2131231291;
			
			public const int txtview = 2131231300;
			
			public const int txtVMake = 2131231288;
			
			public const int txtVModel = 2131231289;
			
			public const int txtWorksheetCustomer = 2131231292;
			
			public const int txtWorksheetDescription = 2131231293;
			
			public const int txtWorksheetEquipment = 2131231294;
			
			public const int txtWorksheetJobHeader = 2131231295;
			
			public const int txtWorksheetPostcode = 2131231296;
			
			public const int txtWorksheetType = 2131231297;
			
			public const int uniform = 2131231301;
			
			public const int unlabeled = 2131231302;
			
			public const int up = 2131231303;
			
			public const int useLogo = 2131231304;
			
			public const int VehicleDetails = 2131230758;
			
			public const int vehicleText = 2131231440;
			
			public const int vehReg = 2131231441;
			
			public const int video = 2131231305;
			
			public const int videoView1 = 2131231442;
			
			public const int view21 = 2131231306;
			
			public const int view_offset_helper = 2131231308;
			
			public const int viewPager = 2131231307;
			
			public const int visible = 2131231309;
			
			public const int wide = 2131231310;
			
			public const int withText = 2131231311;
			
			public const int worksheetPopupCancleBtn = 2131231443;
			
			public const int wrap_content = 2131231312;
			
			static Id() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Id() {
			}
			
			public const int txtCompletedAt = 2131232128;
			
			public const int txtNameCustomerStart = 2131232129;
			
			public const int txtNameCustomerFinish = 2131232130;
			public const int btnCarWashHistory = 2131231872;
			public const int btnAudit = 2131231808;
			
			public const int lvAudit = 2131231809;
		}
		
		public partial class Integer {
			
			public const int abc_config_activityDefaultDur = 2131296256;
			
			public const int abc_config_activityShortDur = 2131296257;
			
			public const int app_bar_elevation_anim_duration = 2131296258;
			
			public const int bottom_sheet_slide_duration = 2131296259;
			
			public const int cancel_button_image_alpha = 2131296260;
			
			public const int config_tooltipAnimTime = 2131296261;
			
			public const int design_snackbar_text_max_lines = 2131296262;
			
			public const int design_tab_indicator_anim_duration_ms = 2131296263;
			
			public const int google_play_services_version = 2131296264;
			
			public const int hide_password_duration = 2131296265;
			
			public const int mtrl_btn_anim_delay_ms = 2131296266;
			
			public const int mtrl_btn_anim_duration_ms = 2131296267;
			
			public const int mtrl_chip_anim_duration = 2131296268;
			
			public const int mtrl_tab_indicator_anim_duration_ms = 2131296269;
			
			public const int show_password_duration = 2131296270;
			
			public const int status_bar_notification_info_maxnum = 2131296271;
			
			static Integer() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Integer() {
			}
		}
		
		public partial class Interpolator {
			
			public const int mtrl_fast_out_linear_in = 2131361792;
			
			public const int mtrl_fast_out_slow_in = 2131361793;
			
			public const int mtrl_linear = 2131361794;
			
			public const int mtrl_linear_out_slow_in = 2131361795;
			
			static Interpolator() {
				global::Android.Runtime.ResourceIdManager.UpdateIdValues();
			}
			
			private Interpolator() {
			}
		}
	}
}
#pragma warning restore 1591
