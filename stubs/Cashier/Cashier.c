/*
 * Stand-in for the bill acceptor's vendor Cashier.dll (a device, not rebuilt here): the functions
 * that Native declares, keeping just enough state for them to mean something. No note is ever
 * accepted here, so the registered callback is only kept. Built as libCashier.so by the tests.
 */
#include <stdint.h>

typedef void (*CashierCallback)(uint32_t currentPrice, uint32_t totalPrice);

static int has_port;
static int is_open;
static int in_transaction;
static CashierCallback callback;

/* The port arrives as a UTF-16 string; opening needs a non-empty one. */
int SetCashierPort(const uint16_t *port)
{
	has_port = port != 0 && port[0] != 0;
	return 1;
}

int OpenCashier(void)
{
	is_open = has_port;
	return is_open;
}

void EndTransaction(void)
{
	in_transaction = 0;
}

void CloseCashier(void)
{
	EndTransaction();
	is_open = 0;
}

int StartTransaction(void)
{
	in_transaction = is_open;
	return in_transaction;
}

void RegisterCallback(CashierCallback cb)
{
	callback = cb;
}

int StackMoney(void)
{
	return in_transaction;
}
